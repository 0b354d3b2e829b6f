/*
 * Defines a protobuf message made of an int32 request id and a oneof that holds either a Success
 * or an Error, each of which is itself a oneof over payload message types (26 for Success, two for
 * Error). Every oneof is stored as one object field paired with a case enum: typed getters cast
 * the object only when the case matches, and setters update both fields together. Serialization
 * runs through Google.Protobuf: WriteTo emits a tag and a length-delimited body for the active
 * member, CalculateSize must predict exactly those bytes, and MergeFrom(CodedInputStream) rebuilds
 * the tree by looping over tags and handing nested bodies to each sub-message. Parsing normally
 * starts at the static Parser, which creates an empty envelope and merges the stream into it,
 * while Clone, Equals and GetHashCode walk the same active-case structure.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
/// <summary>
/// Outer message with three wire fields: request id (field 1), Success (field 10) and Error (field
/// 11). Success and Error share one slot, so at most one is set at any time. Reading the one that
/// is not active returns null rather than throwing.
/// </summary>
public sealed class ResponseEnvelope : pb::IMessage<ResponseEnvelope>
{
  /// <summary>
  /// Shared by every caller through the Parser property. Its factory returns a brand-new empty
  /// envelope for each parse, so parsed messages never share state through the parser.
  /// </summary>
  private static readonly pb::MessageParser<ResponseEnvelope> _parser = new pb::MessageParser<ResponseEnvelope>(() => new ResponseEnvelope());

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ResponseEnvelope() {
  }

  /// <summary>
  /// Copy constructor used by Clone. The request id is a plain int and is copied directly. The
  /// oneof member is cloned rather than shared, so later edits to the copy's Success or Error do
  /// not reach the source. Passing null throws, because other is dereferenced on the first line.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ResponseEnvelope(ResponseEnvelope other) : this() {
    requestId_ = other.requestId_;
    // Only the active case is cloned. When the source's case is None, neither branch runs and the
    // copy keeps its default None state.
    switch (other.ResponseCase) {
      case ResponseOneofCase.Success:
        // Going through the Success setter also sets responseCase_, which is why the copy
        // constructor never assigns the case field directly.
        Success = other.Success.Clone();
        break;
      case ResponseOneofCase.Error:
        Error = other.Error.Clone();
        break;
    }

  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<ResponseEnvelope> Parser { get { return _parser; } }

  /// <summary>
  /// Looks up this message's schema by position: it is entry 0 of the file-level descriptor's
  /// message list. If message declarations in that file change order, this index has to follow.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::ResponseReflection.Descriptor.MessageTypes[0]; }
  }

  /// <summary>
  /// Explicit interface member so that code holding only an IMessage reaches the same static
  /// descriptor as code that names the type.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Delegates to the copy constructor, so the result owns its own Success or Error object.
  /// Changing the clone's payload leaves the original untouched, and the reverse also holds.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ResponseEnvelope Clone() {
    return new ResponseEnvelope(this);
  }

  /// <summary>Field number for the "request_id" field.</summary>
  public const int RequestIdFieldNumber = 1;
  /// <summary>
  /// Defaults to 0, and 0 doubles as "not set": WriteTo skips it and MergeFrom(ResponseEnvelope)
  /// will not copy it over a nonzero value, so a request id of 0 cannot be told apart from an
  /// absent one.
  /// </summary>
  private int requestId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int RequestId {
    get { return requestId_; }
    set {
      requestId_ = value;
    }
  }

  /// <summary>Field number for the "success" field.</summary>
  public const int SuccessFieldNumber = 10;
  /// <summary>
  /// The getter checks the case before casting response_, so reading Success while Error is active
  /// yields null instead of an InvalidCastException.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::ResponseEnvelope.Types.Success Success {
    get { return responseCase_ == ResponseOneofCase.Success ? (global::ResponseEnvelope.Types.Success) response_ : null; }
    // Assigning a non-null value replaces whatever response_ held, including an active Error, and
    // switches the case to Success. Assigning null resets the case to None no matter which member
    // was active, so Success = null also discards a current Error.
    set {
      response_ = value;
      responseCase_ = value == null ? ResponseOneofCase.None : ResponseOneofCase.Success;
    }
  }

  /// <summary>Field number for the "error" field.</summary>
  public const int ErrorFieldNumber = 11;
  /// <summary>
  /// Mirrors Success, using case value 11. Setting Error to a non-null value discards any active
  /// Success, and setting it to null clears whichever member was present.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::ResponseEnvelope.Types.Error Error {
    get { return responseCase_ == ResponseOneofCase.Error ? (global::ResponseEnvelope.Types.Error) response_ : null; }
    set {
      response_ = value;
      responseCase_ = value == null ? ResponseOneofCase.None : ResponseOneofCase.Error;
    }
  }

  /// <summary>
  /// Single storage slot for both oneof members. Its runtime type is only meaningful together with
  /// responseCase_, so every write in this class updates the two fields in the same step.
  /// </summary>
  private object response_;
  /// <summary>Enum of possible cases for the "response" oneof.</summary>
  public enum ResponseOneofCase {
    None = 0,
    Success = 10,
    Error = 11,
  }
  /// <summary>
  /// Starts at None, so a freshly constructed or parsed-empty envelope reports neither Success nor
  /// Error.
  /// </summary>
  private ResponseOneofCase responseCase_ = ResponseOneofCase.None;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ResponseOneofCase ResponseCase {
    get { return responseCase_; }
  }

  /// <summary>
  /// Clears only the oneof. RequestId keeps its value, so an envelope can be reused with the same
  /// id and a new payload.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void ClearResponse() {
    responseCase_ = ResponseOneofCase.None;
    response_ = null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as ResponseEnvelope);
  }

  /// <summary>
  /// Value equality: a null argument is never equal, the same reference always is, and otherwise
  /// RequestId and the payload are compared. Because each getter returns null unless its case is
  /// active, object.Equals on both properties effectively compares only the active payload, and two
  /// envelopes with case None compare equal on those lines.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(ResponseEnvelope other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (RequestId != other.RequestId) return false;
    // object.Equals returns true when both sides are null and otherwise calls the nested type's
    // Equals, which compares that message's own active member.
    if (!object.Equals(Success, other.Success)) return false;
    if (!object.Equals(Error, other.Error)) return false;
    // Final guard that both sides have the same active case, checked after the payload
    // comparisons.
    if (ResponseCase != other.ResponseCase) return false;
    return true;
  }

  /// <summary>
  /// Combines the parts with XOR, starting from 1. The request id contributes only when nonzero,
  /// then the active payload's hash, then the case number. Example: RequestId 5 with no payload
  /// gives 1 ^ 5 ^ 0 = 4, because int.GetHashCode returns the value itself. Equal envelopes feed
  /// identical inputs, so they hash equally. The hash follows current contents and changes whenever
  /// a field is set.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    if (RequestId != 0) hash ^= RequestId.GetHashCode();
    if (responseCase_ == ResponseOneofCase.Success) hash ^= Success.GetHashCode();
    if (responseCase_ == ResponseOneofCase.Error) hash ^= Error.GetHashCode();
    hash ^= (int) responseCase_;
    return hash;
  }

  /// <summary>
  /// Produces the library's JSON rendering of the message for logs and debugging; it is not meant
  /// as the wire format.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  /// <summary>
  /// Emits fields in field-number order. Tag bytes follow the protobuf rule tag = field number * 8
  /// + wire type: 8 is field 1 as a varint (1*8+0), 82 is field 10 length-delimited (10*8+2), and
  /// 90 is field 11 (11*8+2). At most one of the two payload blocks runs, because the case holds a
  /// single value.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    if (RequestId != 0) {
      // Skipped when RequestId is 0, so an envelope with id 0 and no payload serializes to zero
      // bytes.
      output.WriteRawTag(8);
      output.WriteInt32(RequestId);
    }
    if (responseCase_ == ResponseOneofCase.Success) {
      output.WriteRawTag(82);
      // WriteMessage writes the nested message's length as a varint and then its body, so the
      // reader can tell where the payload ends.
      output.WriteMessage(Success);
    }
    if (responseCase_ == ResponseOneofCase.Error) {
      output.WriteRawTag(90);
      output.WriteMessage(Error);
    }
  }

  /// <summary>
  /// Must count exactly the bytes WriteTo produces; adding a field means changing both methods
  /// together. Every tag here is below 128, so each costs one byte. Example: RequestId 300 needs a
  /// 2-byte varint (300 uses 9 bits), giving 3 bytes, and an empty Success adds 1 tag byte plus a
  /// 1-byte zero length, for 5 bytes in total.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (RequestId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(RequestId);
    }
    if (responseCase_ == ResponseOneofCase.Success) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Success);
    }
    if (responseCase_ == ResponseOneofCase.Error) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Error);
    }
    return size;
  }

  /// <summary>
  /// Merges another envelope into this one in place. A null argument does nothing. A nonzero
  /// request id overwrites this one, while 0 leaves it alone. For the payload, a matching case
  /// merges into the existing object, a different case replaces it, and an other whose case is None
  /// leaves the payload unchanged.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(ResponseEnvelope other) {
    if (other == null) {
      return;
    }
    if (other.RequestId != 0) {
      RequestId = other.RequestId;
    }
    // When this envelope holds Error and other holds Success, the Success getter returns null, so
    // a new Success is created and assigned, which drops the Error through the setter.
    switch (other.ResponseCase) {
      case ResponseOneofCase.Success:
        if (Success == null) {
          Success = new global::ResponseEnvelope.Types.Success();
        }
        // Merges into the existing Success object in place, so anyone else holding that same
        // Success instance sees the change.
        Success.MergeFrom(other.Success);
        break;
      case ResponseOneofCase.Error:
        if (Error == null) {
          Error = new global::ResponseEnvelope.Types.Error();
        }
        Error.MergeFrom(other.Error);
        break;
    }

  }

  /// <summary>
  /// Parses wire data into this instance, merging with what is already set. ReadTag returns 0 at
  /// the end of the input or of the current nested length limit, which ends the loop. A repeated
  /// request id keeps the last value read, including an explicit 0, unlike the object overload.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Tags with any other number are consumed according to their wire type and thrown away,
          // so fields this class does not know are dropped and do not reappear when the message is
          // written again.
          input.SkipLastField();
          break;
        case 8: {
          // Reads a varint and stores it as int32. Each occurrence overwrites the previous one.
          RequestId = input.ReadInt32();
          break;
        }
        // Field 10 arrived. The builder is seeded from the current Success only when Success is
        // already active, so several occurrences of field 10 in one stream merge together, as
        // protobuf requires for embedded messages. If Error was active, the builder starts empty.
        case 82: {
          global::ResponseEnvelope.Types.Success subBuilder = new global::ResponseEnvelope.Types.Success();
          if (responseCase_ == ResponseOneofCase.Success) {
            subBuilder.MergeFrom(Success);
          }
          // Reads the length prefix and merges exactly that many bytes into the builder. The
          // envelope is updated only after this returns, so a read that throws leaves the previous
          // payload in place.
          input.ReadMessage(subBuilder);
          // The existing Success served only as a merge source. The new builder replaces it and,
          // through the setter, forces the case to Success, discarding any Error.
          Success = subBuilder;
          break;
        }
        // Same seed, read and replace sequence for field 11 (tag 11*8+2 = 90). A later Success on
        // the stream would in turn replace this Error.
        case 90: {
          global::ResponseEnvelope.Types.Error subBuilder = new global::ResponseEnvelope.Types.Error();
          if (responseCase_ == ResponseOneofCase.Error) {
            subBuilder.MergeFrom(Error);
          }
          input.ReadMessage(subBuilder);
          Error = subBuilder;
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the ResponseEnvelope message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static class Types {
    /// <summary>
    /// Successful payload: a oneof with 26 members, one per reply kind, using the same
    /// object-plus-case storage as the envelope. Field numbers run from 10 to 300 in steps of 10,
    /// with 100, 130, 140 and 210 not used, and each enum value below matches its field number.
    /// </summary>
    public sealed class Success : pb::IMessage<Success>
    {
      /// <summary>
      /// Static parser whose factory creates an empty Success for each parse, exposed through
      /// Parser.
      /// </summary>
      private static readonly pb::MessageParser<Success> _parser = new pb::MessageParser<Success>(() => new Success());

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Success() {
      }

      /// <summary>
      /// Copy constructor used by Clone. The message has no fields outside the oneof, so cloning
      /// the single active member is the whole copy. Passing null throws when other.ValueCase is
      /// read.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Success(Success other) : this() {
        // At most one branch runs. A None source matches no case and leaves the new instance
        // empty. Each branch assigns through the property setter, which sets valueCase_ as a side
        // effect.
        switch (other.ValueCase) {
          case ValueOneofCase.AuthAccount:
            AuthAccount = other.AuthAccount.Clone();
            break;
          case ValueOneofCase.GetAccount:
            GetAccount = other.GetAccount.Clone();
            break;
          case ValueOneofCase.SetAccountName:
            SetAccountName = other.SetAccountName.Clone();
            break;
          case ValueOneofCase.GetCharacterSlots:
            GetCharacterSlots = other.GetCharacterSlots.Clone();
            break;
          case ValueOneofCase.GetCreatableClasses:
            GetCreatableClasses = other.GetCreatableClasses.Clone();
            break;
          case ValueOneofCase.CreateCharacter:
            CreateCharacter = other.CreateCharacter.Clone();
            break;
          case ValueOneofCase.SetActiveCharacter:
            SetActiveCharacter = other.SetActiveCharacter.Clone();
            break;
          case ValueOneofCase.GetEquippableItems:
            GetEquippableItems = other.GetEquippableItems.Clone();
            break;
          case ValueOneofCase.EquipItem:
            EquipItem = other.EquipItem.Clone();
            break;
          case ValueOneofCase.JoinMatchmaking:
            JoinMatchmaking = other.JoinMatchmaking.Clone();
            break;
          case ValueOneofCase.LeaveMatchmaking:
            LeaveMatchmaking = other.LeaveMatchmaking.Clone();
            break;
          case ValueOneofCase.BuyLootBox:
            BuyLootBox = other.BuyLootBox.Clone();
            break;
          case ValueOneofCase.OpenLootBox:
            OpenLootBox = other.OpenLootBox.Clone();
            break;
          case ValueOneofCase.GetGameResult:
            GetGameResult = other.GetGameResult.Clone();
            break;
          case ValueOneofCase.ScrapItem:
            ScrapItem = other.ScrapItem.Clone();
            break;
          case ValueOneofCase.SetItemsNotNew:
            SetItemsNotNew = other.SetItemsNotNew.Clone();
            break;
          case ValueOneofCase.GetConfig:
            GetConfig = other.GetConfig.Clone();
            break;
          case ValueOneofCase.GetRankState:
            GetRankState = other.GetRankState.Clone();
            break;
          case ValueOneofCase.GetLocalRankGroup:
            GetLocalRankGroup = other.GetLocalRankGroup.Clone();
            break;
          case ValueOneofCase.GetGlobalRankTop:
            GetGlobalRankTop = other.GetGlobalRankTop.Clone();
            break;
          case ValueOneofCase.RankChangesAcknowledge:
            RankChangesAcknowledge = other.RankChangesAcknowledge.Clone();
            break;
          case ValueOneofCase.ApplyPurchase:
            ApplyPurchase = other.ApplyPurchase.Clone();
            break;
          case ValueOneofCase.LevelUpAcknowledge:
            LevelUpAcknowledge = other.LevelUpAcknowledge.Clone();
            break;
          case ValueOneofCase.PingResponse:
            PingResponse = other.PingResponse.Clone();
            break;
          case ValueOneofCase.SetTutorialStorage:
            SetTutorialStorage = other.SetTutorialStorage.Clone();
            break;
          case ValueOneofCase.GetTutorialStorage:
            GetTutorialStorage = other.GetTutorialStorage.Clone();
            break;
        }

      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static pb::MessageParser<Success> Parser { get { return _parser; } }

      /// <summary>
      /// Schema lookup by position: Success is entry 0 among the envelope's nested types and Error
      /// is entry 1, so the nested declarations must keep that order.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static pbr::MessageDescriptor Descriptor {
        get { return global::ResponseEnvelope.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      /// <summary>
      /// Delegates to the copy constructor, so the returned Success carries its own cloned payload.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Success Clone() {
        return new Success(this);
      }

      /// <summary>Field number for the "auth_account" field.</summary>
      public const int AuthAccountFieldNumber = 10;
      /// <summary>
      /// Getter returns value_ cast to the payload type only while this case is active, otherwise
      /// null. The setter stores a non-null value and makes this the active case, dropping whatever
      /// member was there before. Assigning null sets the case to None even when some other member
      /// was active, so it clears that member too. Every payload property below follows this
      /// pattern.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::AuthAccountResponse AuthAccount {
        get { return valueCase_ == ValueOneofCase.AuthAccount ? (global::AuthAccountResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.AuthAccount;
        }
      }

      /// <summary>Field number for the "get_account" field.</summary>
      public const int GetAccountFieldNumber = 20;
      /// <summary>
      /// Field 20 is the first member whose tag (20*8+2 = 162) is 128 or more, so from here on each
      /// tag takes two varint bytes on the wire.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::GetAccountResponse GetAccount {
        get { return valueCase_ == ValueOneofCase.GetAccount ? (global::GetAccountResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.GetAccount;
        }
      }

      /// <summary>Field number for the "set_account_name" field.</summary>
      public const int SetAccountNameFieldNumber = 30;
      /// <summary>
      /// Field 30 gives tag 30*8+2 = 242, written as the varint bytes 242, 1 in WriteTo and matched
      /// as 242 in the parser.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::SetAccountNameResponse SetAccountName {
        get { return valueCase_ == ValueOneofCase.SetAccountName ? (global::SetAccountNameResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SetAccountName;
        }
      }

      /// <summary>Field number for the "get_character_slots" field.</summary>
      public const int GetCharacterSlotsFieldNumber = 40;
      /// <summary>
      /// Field 40: tag 40*8+2 = 322, which WriteTo emits as 194, 2 (322 = 2*128 + 66, and 66 | 128
      /// = 194).
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::GetCharacterSlotsResponse GetCharacterSlots {
        get { return valueCase_ == ValueOneofCase.GetCharacterSlots ? (global::GetCharacterSlotsResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.GetCharacterSlots;
        }
      }

      /// <summary>Field number for the "get_creatable_classes" field.</summary>
      public const int GetCreatableClassesFieldNumber = 50;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::GetCreatableClassesResponse GetCreatableClasses {
        get { return valueCase_ == ValueOneofCase.GetCreatableClasses ? (global::GetCreatableClassesResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.GetCreatableClasses;
        }
      }

      /// <summary>Field number for the "create_character" field.</summary>
      public const int CreateCharacterFieldNumber = 60;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::CreateCharacterResponse CreateCharacter {
        get { return valueCase_ == ValueOneofCase.CreateCharacter ? (global::CreateCharacterResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.CreateCharacter;
        }
      }

      /// <summary>Field number for the "set_active_character" field.</summary>
      public const int SetActiveCharacterFieldNumber = 70;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::SetActiveCharacterResponse SetActiveCharacter {
        get { return valueCase_ == ValueOneofCase.SetActiveCharacter ? (global::SetActiveCharacterResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SetActiveCharacter;
        }
      }

      /// <summary>Field number for the "get_equippable_items" field.</summary>
      public const int GetEquippableItemsFieldNumber = 80;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::GetEquippableItemsResponse GetEquippableItems {
        get { return valueCase_ == ValueOneofCase.GetEquippableItems ? (global::GetEquippableItemsResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.GetEquippableItems;
        }
      }

      /// <summary>Field number for the "equip_item" field.</summary>
      public const int EquipItemFieldNumber = 90;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::EquipItemResponse EquipItem {
        get { return valueCase_ == ValueOneofCase.EquipItem ? (global::EquipItemResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.EquipItem;
        }
      }

      /// <summary>Field number for the "join_matchmaking" field.</summary>
      public const int JoinMatchmakingFieldNumber = 110;
      /// <summary>
      /// Field numbers jump from 90 to 110 here; 100 belongs to no member, so a tag for it would be
      /// skipped by the parser.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::JoinMatchmakingResponse JoinMatchmaking {
        get { return valueCase_ == ValueOneofCase.JoinMatchmaking ? (global::JoinMatchmakingResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.JoinMatchmaking;
        }
      }

      /// <summary>Field number for the "leave_matchmaking" field.</summary>
      public const int LeaveMatchmakingFieldNumber = 120;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::LeaveMatchmakingResponse LeaveMatchmaking {
        get { return valueCase_ == ValueOneofCase.LeaveMatchmaking ? (global::LeaveMatchmakingResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.LeaveMatchmaking;
        }
      }

      /// <summary>Field number for the "buy_loot_box" field.</summary>
      public const int BuyLootBoxFieldNumber = 150;
      /// <summary>
      /// Numbering jumps again from 120 to 150; fields 130 and 140 are not part of this oneof.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::BuyLootBoxResponse BuyLootBox {
        get { return valueCase_ == ValueOneofCase.BuyLootBox ? (global::BuyLootBoxResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.BuyLootBox;
        }
      }

      /// <summary>Field number for the "open_loot_box" field.</summary>
      public const int OpenLootBoxFieldNumber = 160;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::OpenLootBoxResponse OpenLootBox {
        get { return valueCase_ == ValueOneofCase.OpenLootBox ? (global::OpenLootBoxResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.OpenLootBox;
        }
      }

      /// <summary>Field number for the "get_game_result" field.</summary>
      public const int GetGameResultFieldNumber = 170;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::GetGameResultResponse GetGameResult {
        get { return valueCase_ == ValueOneofCase.GetGameResult ? (global::GetGameResultResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.GetGameResult;
        }
      }

      /// <summary>Field number for the "scrap_item" field.</summary>
      public const int ScrapItemFieldNumber = 180;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::ScrapItemResponse ScrapItem {
        get { return valueCase_ == ValueOneofCase.ScrapItem ? (global::ScrapItemResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ScrapItem;
        }
      }

      /// <summary>Field number for the "set_items_not_new" field.</summary>
      public const int SetItemsNotNewFieldNumber = 190;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::SetItemsNotNewResponse SetItemsNotNew {
        get { return valueCase_ == ValueOneofCase.SetItemsNotNew ? (global::SetItemsNotNewResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SetItemsNotNew;
        }
      }

      /// <summary>Field number for the "get_config" field.</summary>
      public const int GetConfigFieldNumber = 200;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::GetConfigResponse GetConfig {
        get { return valueCase_ == ValueOneofCase.GetConfig ? (global::GetConfigResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.GetConfig;
        }
      }

      /// <summary>Field number for the "get_rank_state" field.</summary>
      public const int GetRankStateFieldNumber = 220;
      /// <summary>
      /// Field 210 is not used; after GetConfig at 200 the next member is 220.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::GetRankStateResponse GetRankState {
        get { return valueCase_ == ValueOneofCase.GetRankState ? (global::GetRankStateResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.GetRankState;
        }
      }

      /// <summary>Field number for the "get_local_rank_group" field.</summary>
      public const int GetLocalRankGroupFieldNumber = 230;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::GetLocalRankGroupResponse GetLocalRankGroup {
        get { return valueCase_ == ValueOneofCase.GetLocalRankGroup ? (global::GetLocalRankGroupResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.GetLocalRankGroup;
        }
      }

      /// <summary>Field number for the "get_global_rank_top" field.</summary>
      public const int GetGlobalRankTopFieldNumber = 240;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::GetGlobalRankTopResponse GetGlobalRankTop {
        get { return valueCase_ == ValueOneofCase.GetGlobalRankTop ? (global::GetGlobalRankTopResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.GetGlobalRankTop;
        }
      }

      /// <summary>Field number for the "rank_changes_acknowledge" field.</summary>
      public const int RankChangesAcknowledgeFieldNumber = 250;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::RankChangesAcknowledgeResponse RankChangesAcknowledge {
        get { return valueCase_ == ValueOneofCase.RankChangesAcknowledge ? (global::RankChangesAcknowledgeResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.RankChangesAcknowledge;
        }
      }

      /// <summary>Field number for the "apply_purchase" field.</summary>
      public const int ApplyPurchaseFieldNumber = 260;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::ApplyPurchaseResponse ApplyPurchase {
        get { return valueCase_ == ValueOneofCase.ApplyPurchase ? (global::ApplyPurchaseResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ApplyPurchase;
        }
      }

      /// <summary>Field number for the "level_up_acknowledge" field.</summary>
      public const int LevelUpAcknowledgeFieldNumber = 270;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::LevelUpAcknowledgeResponse LevelUpAcknowledge {
        get { return valueCase_ == ValueOneofCase.LevelUpAcknowledge ? (global::LevelUpAcknowledgeResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.LevelUpAcknowledge;
        }
      }

      /// <summary>Field number for the "ping_response" field.</summary>
      public const int PingResponseFieldNumber = 280;
      /// <summary>
      /// Property and payload type share the name PingResponse, which is why the type is written
      /// with the global:: prefix throughout.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::PingResponse PingResponse {
        get { return valueCase_ == ValueOneofCase.PingResponse ? (global::PingResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.PingResponse;
        }
      }

      /// <summary>Field number for the "set_tutorial_storage" field.</summary>
      public const int SetTutorialStorageFieldNumber = 290;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::SetTutorialStorageResponse SetTutorialStorage {
        get { return valueCase_ == ValueOneofCase.SetTutorialStorage ? (global::SetTutorialStorageResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.SetTutorialStorage;
        }
      }

      /// <summary>Field number for the "get_tutorial_storage" field.</summary>
      public const int GetTutorialStorageFieldNumber = 300;
      /// <summary>
      /// Highest field in the oneof. Tag 300*8+2 = 2402 still fits in two varint bytes, the limit
      /// for tags below 16384, so CalculateSize's fixed 2-byte tag cost stays correct.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::GetTutorialStorageResponse GetTutorialStorage {
        get { return valueCase_ == ValueOneofCase.GetTutorialStorage ? (global::GetTutorialStorageResponse) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.GetTutorialStorage;
        }
      }

      /// <summary>
      /// Holds whichever payload is active, or null. Its runtime type matters only together with
      /// valueCase_, so the two are always written together.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        None = 0,
        AuthAccount = 10,
        GetAccount = 20,
        SetAccountName = 30,
        GetCharacterSlots = 40,
        GetCreatableClasses = 50,
        CreateCharacter = 60,
        SetActiveCharacter = 70,
        GetEquippableItems = 80,
        EquipItem = 90,
        JoinMatchmaking = 110,
        LeaveMatchmaking = 120,
        BuyLootBox = 150,
        OpenLootBox = 160,
        GetGameResult = 170,
        ScrapItem = 180,
        SetItemsNotNew = 190,
        GetConfig = 200,
        GetRankState = 220,
        GetLocalRankGroup = 230,
        GetGlobalRankTop = 240,
        RankChangesAcknowledge = 250,
        ApplyPurchase = 260,
        LevelUpAcknowledge = 270,
        PingResponse = 280,
        SetTutorialStorage = 290,
        GetTutorialStorage = 300,
      }
      /// <summary>
      /// Starts at None, so a new or empty-parsed Success has no payload and every typed getter
      /// returns null.
      /// </summary>
      private ValueOneofCase valueCase_ = ValueOneofCase.None;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      /// <summary>
      /// Drops the active payload. After this, WriteTo writes nothing and CalculateSize returns 0.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void ClearValue() {
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      /// <summary>
      /// Routes through the typed overload; any object that is not a Success becomes null there and
      /// compares unequal.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override bool Equals(object other) {
        return Equals(other as Success);
      }

      /// <summary>
      /// Null is never equal and the same reference always is. Each of the 26 lines compares one
      /// property, and since inactive getters return null on both sides, only the active payload is
      /// compared through its own Equals.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public bool Equals(Success other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (!object.Equals(AuthAccount, other.AuthAccount)) return false;
        if (!object.Equals(GetAccount, other.GetAccount)) return false;
        if (!object.Equals(SetAccountName, other.SetAccountName)) return false;
        if (!object.Equals(GetCharacterSlots, other.GetCharacterSlots)) return false;
        if (!object.Equals(GetCreatableClasses, other.GetCreatableClasses)) return false;
        if (!object.Equals(CreateCharacter, other.CreateCharacter)) return false;
        if (!object.Equals(SetActiveCharacter, other.SetActiveCharacter)) return false;
        if (!object.Equals(GetEquippableItems, other.GetEquippableItems)) return false;
        if (!object.Equals(EquipItem, other.EquipItem)) return false;
        if (!object.Equals(JoinMatchmaking, other.JoinMatchmaking)) return false;
        if (!object.Equals(LeaveMatchmaking, other.LeaveMatchmaking)) return false;
        if (!object.Equals(BuyLootBox, other.BuyLootBox)) return false;
        if (!object.Equals(OpenLootBox, other.OpenLootBox)) return false;
        if (!object.Equals(GetGameResult, other.GetGameResult)) return false;
        if (!object.Equals(ScrapItem, other.ScrapItem)) return false;
        if (!object.Equals(SetItemsNotNew, other.SetItemsNotNew)) return false;
        if (!object.Equals(GetConfig, other.GetConfig)) return false;
        if (!object.Equals(GetRankState, other.GetRankState)) return false;
        if (!object.Equals(GetLocalRankGroup, other.GetLocalRankGroup)) return false;
        if (!object.Equals(GetGlobalRankTop, other.GetGlobalRankTop)) return false;
        if (!object.Equals(RankChangesAcknowledge, other.RankChangesAcknowledge)) return false;
        if (!object.Equals(ApplyPurchase, other.ApplyPurchase)) return false;
        if (!object.Equals(LevelUpAcknowledge, other.LevelUpAcknowledge)) return false;
        if (!object.Equals(PingResponse, other.PingResponse)) return false;
        if (!object.Equals(SetTutorialStorage, other.SetTutorialStorage)) return false;
        if (!object.Equals(GetTutorialStorage, other.GetTutorialStorage)) return false;
        // Final check that the active case is the same on both sides.
        if (ValueCase != other.ValueCase) return false;
        return true;
      }

      /// <summary>
      /// Starts at 1, XORs in the active payload's hash, then the case number. Example: an empty
      /// Success hashes to 1 ^ 0 = 1, and one with GetConfig active hashes to 1 ^ h ^ 200, where h
      /// is that payload's hash.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override int GetHashCode() {
        int hash = 1;
        if (valueCase_ == ValueOneofCase.AuthAccount) hash ^= AuthAccount.GetHashCode();
        if (valueCase_ == ValueOneofCase.GetAccount) hash ^= GetAccount.GetHashCode();
        if (valueCase_ == ValueOneofCase.SetAccountName) hash ^= SetAccountName.GetHashCode();
        if (valueCase_ == ValueOneofCase.GetCharacterSlots) hash ^= GetCharacterSlots.GetHashCode();
        if (valueCase_ == ValueOneofCase.GetCreatableClasses) hash ^= GetCreatableClasses.GetHashCode();
        if (valueCase_ == ValueOneofCase.CreateCharacter) hash ^= CreateCharacter.GetHashCode();
        if (valueCase_ == ValueOneofCase.SetActiveCharacter) hash ^= SetActiveCharacter.GetHashCode();
        if (valueCase_ == ValueOneofCase.GetEquippableItems) hash ^= GetEquippableItems.GetHashCode();
        if (valueCase_ == ValueOneofCase.EquipItem) hash ^= EquipItem.GetHashCode();
        if (valueCase_ == ValueOneofCase.JoinMatchmaking) hash ^= JoinMatchmaking.GetHashCode();
        if (valueCase_ == ValueOneofCase.LeaveMatchmaking) hash ^= LeaveMatchmaking.GetHashCode();
        if (valueCase_ == ValueOneofCase.BuyLootBox) hash ^= BuyLootBox.GetHashCode();
        if (valueCase_ == ValueOneofCase.OpenLootBox) hash ^= OpenLootBox.GetHashCode();
        if (valueCase_ == ValueOneofCase.GetGameResult) hash ^= GetGameResult.GetHashCode();
        if (valueCase_ == ValueOneofCase.ScrapItem) hash ^= ScrapItem.GetHashCode();
        if (valueCase_ == ValueOneofCase.SetItemsNotNew) hash ^= SetItemsNotNew.GetHashCode();
        if (valueCase_ == ValueOneofCase.GetConfig) hash ^= GetConfig.GetHashCode();
        if (valueCase_ == ValueOneofCase.GetRankState) hash ^= GetRankState.GetHashCode();
        if (valueCase_ == ValueOneofCase.GetLocalRankGroup) hash ^= GetLocalRankGroup.GetHashCode();
        if (valueCase_ == ValueOneofCase.GetGlobalRankTop) hash ^= GetGlobalRankTop.GetHashCode();
        if (valueCase_ == ValueOneofCase.RankChangesAcknowledge) hash ^= RankChangesAcknowledge.GetHashCode();
        if (valueCase_ == ValueOneofCase.ApplyPurchase) hash ^= ApplyPurchase.GetHashCode();
        if (valueCase_ == ValueOneofCase.LevelUpAcknowledge) hash ^= LevelUpAcknowledge.GetHashCode();
        if (valueCase_ == ValueOneofCase.PingResponse) hash ^= PingResponse.GetHashCode();
        if (valueCase_ == ValueOneofCase.SetTutorialStorage) hash ^= SetTutorialStorage.GetHashCode();
        if (valueCase_ == ValueOneofCase.GetTutorialStorage) hash ^= GetTutorialStorage.GetHashCode();
        hash ^= (int) valueCase_;
        return hash;
      }

      /// <summary>
      /// Same JSON diagnostic rendering as the envelope, applied to this level only.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      /// <summary>
      /// Writes the active payload as tag plus length-delimited body; with case None nothing is
      /// written. Tag bytes are the varint of field*8+2: field 10 gives the single byte 82, while
      /// every later field needs two bytes.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void WriteTo(pb::CodedOutputStream output) {
        if (valueCase_ == ValueOneofCase.AuthAccount) {
          output.WriteRawTag(82);
          output.WriteMessage(AuthAccount);
        }
        if (valueCase_ == ValueOneofCase.GetAccount) {
          // Field 20: 20*8+2 = 162, whose varint is 162, 1 (low 7 bits with the continuation bit
          // set, then 1).
          output.WriteRawTag(162, 1);
          output.WriteMessage(GetAccount);
        }
        if (valueCase_ == ValueOneofCase.SetAccountName) {
          output.WriteRawTag(242, 1);
          output.WriteMessage(SetAccountName);
        }
        if (valueCase_ == ValueOneofCase.GetCharacterSlots) {
          output.WriteRawTag(194, 2);
          output.WriteMessage(GetCharacterSlots);
        }
        if (valueCase_ == ValueOneofCase.GetCreatableClasses) {
          output.WriteRawTag(146, 3);
          output.WriteMessage(GetCreatableClasses);
        }
        if (valueCase_ == ValueOneofCase.CreateCharacter) {
          output.WriteRawTag(226, 3);
          output.WriteMessage(CreateCharacter);
        }
        if (valueCase_ == ValueOneofCase.SetActiveCharacter) {
          output.WriteRawTag(178, 4);
          output.WriteMessage(SetActiveCharacter);
        }
        if (valueCase_ == ValueOneofCase.GetEquippableItems) {
          output.WriteRawTag(130, 5);
          output.WriteMessage(GetEquippableItems);
        }
        if (valueCase_ == ValueOneofCase.EquipItem) {
          output.WriteRawTag(210, 5);
          output.WriteMessage(EquipItem);
        }
        if (valueCase_ == ValueOneofCase.JoinMatchmaking) {
          output.WriteRawTag(242, 6);
          output.WriteMessage(JoinMatchmaking);
        }
        if (valueCase_ == ValueOneofCase.LeaveMatchmaking) {
          output.WriteRawTag(194, 7);
          output.WriteMessage(LeaveMatchmaking);
        }
        if (valueCase_ == ValueOneofCase.BuyLootBox) {
          // Field 150: 150*8+2 = 1202 = 9*128 + 50, emitted as 50 | 128 = 178 followed by 9.
          output.WriteRawTag(178, 9);
          output.WriteMessage(BuyLootBox);
        }
        if (valueCase_ == ValueOneofCase.OpenLootBox) {
          output.WriteRawTag(130, 10);
          output.WriteMessage(OpenLootBox);
        }
        if (valueCase_ == ValueOneofCase.GetGameResult) {
          output.WriteRawTag(210, 10);
          output.WriteMessage(GetGameResult);
        }
        if (valueCase_ == ValueOneofCase.ScrapItem) {
          output.WriteRawTag(162, 11);
          output.WriteMessage(ScrapItem);
        }
        if (valueCase_ == ValueOneofCase.SetItemsNotNew) {
          output.WriteRawTag(242, 11);
          output.WriteMessage(SetItemsNotNew);
        }
        if (valueCase_ == ValueOneofCase.GetConfig) {
          output.WriteRawTag(194, 12);
          output.WriteMessage(GetConfig);
        }
        if (valueCase_ == ValueOneofCase.GetRankState) {
          output.WriteRawTag(226, 13);
          output.WriteMessage(GetRankState);
        }
        if (valueCase_ == ValueOneofCase.GetLocalRankGroup) {
          output.WriteRawTag(178, 14);
          output.WriteMessage(GetLocalRankGroup);
        }
        if (valueCase_ == ValueOneofCase.GetGlobalRankTop) {
          output.WriteRawTag(130, 15);
          output.WriteMessage(GetGlobalRankTop);
        }
        if (valueCase_ == ValueOneofCase.RankChangesAcknowledge) {
          output.WriteRawTag(210, 15);
          output.WriteMessage(RankChangesAcknowledge);
        }
        if (valueCase_ == ValueOneofCase.ApplyPurchase) {
          output.WriteRawTag(162, 16);
          output.WriteMessage(ApplyPurchase);
        }
        if (valueCase_ == ValueOneofCase.LevelUpAcknowledge) {
          output.WriteRawTag(242, 16);
          output.WriteMessage(LevelUpAcknowledge);
        }
        if (valueCase_ == ValueOneofCase.PingResponse) {
          output.WriteRawTag(194, 17);
          output.WriteMessage(PingResponse);
        }
        if (valueCase_ == ValueOneofCase.SetTutorialStorage) {
          output.WriteRawTag(146, 18);
          output.WriteMessage(SetTutorialStorage);
        }
        if (valueCase_ == ValueOneofCase.GetTutorialStorage) {
          // Field 300: 300*8+2 = 2402 = 18*128 + 98, emitted as 98 | 128 = 226 followed by 18.
          output.WriteRawTag(226, 18);
          output.WriteMessage(GetTutorialStorage);
        }
      }

      /// <summary>
      /// Mirrors WriteTo exactly: 1 tag byte for AuthAccount (tag 82) and 2 for every other member
      /// (tags 162 to 2402), plus the length-prefixed body size from ComputeMessageSize. Example:
      /// an empty AuthAccount costs 1 + 1 = 2 bytes, an empty GetConfig 2 + 1 = 3. Adding a member
      /// means updating this method, WriteTo and the parser together.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int CalculateSize() {
        int size = 0;
        if (valueCase_ == ValueOneofCase.AuthAccount) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(AuthAccount);
        }
        if (valueCase_ == ValueOneofCase.GetAccount) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(GetAccount);
        }
        if (valueCase_ == ValueOneofCase.SetAccountName) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(SetAccountName);
        }
        if (valueCase_ == ValueOneofCase.GetCharacterSlots) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(GetCharacterSlots);
        }
        if (valueCase_ == ValueOneofCase.GetCreatableClasses) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(GetCreatableClasses);
        }
        if (valueCase_ == ValueOneofCase.CreateCharacter) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(CreateCharacter);
        }
        if (valueCase_ == ValueOneofCase.SetActiveCharacter) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(SetActiveCharacter);
        }
        if (valueCase_ == ValueOneofCase.GetEquippableItems) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(GetEquippableItems);
        }
        if (valueCase_ == ValueOneofCase.EquipItem) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(EquipItem);
        }
        if (valueCase_ == ValueOneofCase.JoinMatchmaking) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(JoinMatchmaking);
        }
        if (valueCase_ == ValueOneofCase.LeaveMatchmaking) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(LeaveMatchmaking);
        }
        if (valueCase_ == ValueOneofCase.BuyLootBox) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(BuyLootBox);
        }
        if (valueCase_ == ValueOneofCase.OpenLootBox) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(OpenLootBox);
        }
        if (valueCase_ == ValueOneofCase.GetGameResult) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(GetGameResult);
        }
        if (valueCase_ == ValueOneofCase.ScrapItem) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(ScrapItem);
        }
        if (valueCase_ == ValueOneofCase.SetItemsNotNew) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(SetItemsNotNew);
        }
        if (valueCase_ == ValueOneofCase.GetConfig) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(GetConfig);
        }
        if (valueCase_ == ValueOneofCase.GetRankState) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(GetRankState);
        }
        if (valueCase_ == ValueOneofCase.GetLocalRankGroup) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(GetLocalRankGroup);
        }
        if (valueCase_ == ValueOneofCase.GetGlobalRankTop) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(GetGlobalRankTop);
        }
        if (valueCase_ == ValueOneofCase.RankChangesAcknowledge) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(RankChangesAcknowledge);
        }
        if (valueCase_ == ValueOneofCase.ApplyPurchase) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(ApplyPurchase);
        }
        if (valueCase_ == ValueOneofCase.LevelUpAcknowledge) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(LevelUpAcknowledge);
        }
        if (valueCase_ == ValueOneofCase.PingResponse) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(PingResponse);
        }
        if (valueCase_ == ValueOneofCase.SetTutorialStorage) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(SetTutorialStorage);
        }
        if (valueCase_ == ValueOneofCase.GetTutorialStorage) {
          size += 2 + pb::CodedOutputStream.ComputeMessageSize(GetTutorialStorage);
        }
        return size;
      }

      /// <summary>
      /// Merges another Success into this one. A null argument does nothing, and a None source
      /// changes nothing. A source with the same active case merges into the existing payload
      /// object in place. With a different case, the getter returns null, so a fresh payload is
      /// created and assigned, and the setter discards the previous member.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(Success other) {
        if (other == null) {
          return;
        }
        switch (other.ValueCase) {
          case ValueOneofCase.AuthAccount:
            if (AuthAccount == null) {
              AuthAccount = new global::AuthAccountResponse();
            }
            // Reached only when other's case is AuthAccount, so other.AuthAccount is non-null
            // here. The merge mutates the existing object, which is shared with any caller that
            // read it earlier.
            AuthAccount.MergeFrom(other.AuthAccount);
            break;
          case ValueOneofCase.GetAccount:
            if (GetAccount == null) {
              GetAccount = new global::GetAccountResponse();
            }
            GetAccount.MergeFrom(other.GetAccount);
            break;
          case ValueOneofCase.SetAccountName:
            if (SetAccountName == null) {
              SetAccountName = new global::SetAccountNameResponse();
            }
            SetAccountName.MergeFrom(other.SetAccountName);
            break;
          case ValueOneofCase.GetCharacterSlots:
            if (GetCharacterSlots == null) {
              GetCharacterSlots = new global::GetCharacterSlotsResponse();
            }
            GetCharacterSlots.MergeFrom(other.GetCharacterSlots);
            break;
          case ValueOneofCase.GetCreatableClasses:
            if (GetCreatableClasses == null) {
              GetCreatableClasses = new global::GetCreatableClassesResponse();
            }
            GetCreatableClasses.MergeFrom(other.GetCreatableClasses);
            break;
          case ValueOneofCase.CreateCharacter:
            if (CreateCharacter == null) {
              CreateCharacter = new global::CreateCharacterResponse();
            }
            CreateCharacter.MergeFrom(other.CreateCharacter);
            break;
          case ValueOneofCase.SetActiveCharacter:
            if (SetActiveCharacter == null) {
              SetActiveCharacter = new global::SetActiveCharacterResponse();
            }
            SetActiveCharacter.MergeFrom(other.SetActiveCharacter);
            break;
          case ValueOneofCase.GetEquippableItems:
            if (GetEquippableItems == null) {
              GetEquippableItems = new global::GetEquippableItemsResponse();
            }
            GetEquippableItems.MergeFrom(other.GetEquippableItems);
            break;
          case ValueOneofCase.EquipItem:
            if (EquipItem == null) {
              EquipItem = new global::EquipItemResponse();
            }
            EquipItem.MergeFrom(other.EquipItem);
            break;
          case ValueOneofCase.JoinMatchmaking:
            if (JoinMatchmaking == null) {
              JoinMatchmaking = new global::JoinMatchmakingResponse();
            }
            JoinMatchmaking.MergeFrom(other.JoinMatchmaking);
            break;
          case ValueOneofCase.LeaveMatchmaking:
            if (LeaveMatchmaking == null) {
              LeaveMatchmaking = new global::LeaveMatchmakingResponse();
            }
            LeaveMatchmaking.MergeFrom(other.LeaveMatchmaking);
            break;
          case ValueOneofCase.BuyLootBox:
            if (BuyLootBox == null) {
              BuyLootBox = new global::BuyLootBoxResponse();
            }
            BuyLootBox.MergeFrom(other.BuyLootBox);
            break;
          case ValueOneofCase.OpenLootBox:
            if (OpenLootBox == null) {
              OpenLootBox = new global::OpenLootBoxResponse();
            }
            OpenLootBox.MergeFrom(other.OpenLootBox);
            break;
          case ValueOneofCase.GetGameResult:
            if (GetGameResult == null) {
              GetGameResult = new global::GetGameResultResponse();
            }
            GetGameResult.MergeFrom(other.GetGameResult);
            break;
          case ValueOneofCase.ScrapItem:
            if (ScrapItem == null) {
              ScrapItem = new global::ScrapItemResponse();
            }
            ScrapItem.MergeFrom(other.ScrapItem);
            break;
          case ValueOneofCase.SetItemsNotNew:
            if (SetItemsNotNew == null) {
              SetItemsNotNew = new global::SetItemsNotNewResponse();
            }
            SetItemsNotNew.MergeFrom(other.SetItemsNotNew);
            break;
          case ValueOneofCase.GetConfig:
            if (GetConfig == null) {
              GetConfig = new global::GetConfigResponse();
            }
            GetConfig.MergeFrom(other.GetConfig);
            break;
          case ValueOneofCase.GetRankState:
            if (GetRankState == null) {
              GetRankState = new global::GetRankStateResponse();
            }
            GetRankState.MergeFrom(other.GetRankState);
            break;
          case ValueOneofCase.GetLocalRankGroup:
            if (GetLocalRankGroup == null) {
              GetLocalRankGroup = new global::GetLocalRankGroupResponse();
            }
            GetLocalRankGroup.MergeFrom(other.GetLocalRankGroup);
            break;
          case ValueOneofCase.GetGlobalRankTop:
            if (GetGlobalRankTop == null) {
              GetGlobalRankTop = new global::GetGlobalRankTopResponse();
            }
            GetGlobalRankTop.MergeFrom(other.GetGlobalRankTop);
            break;
          case ValueOneofCase.RankChangesAcknowledge:
            if (RankChangesAcknowledge == null) {
              RankChangesAcknowledge = new global::RankChangesAcknowledgeResponse();
            }
            RankChangesAcknowledge.MergeFrom(other.RankChangesAcknowledge);
            break;
          case ValueOneofCase.ApplyPurchase:
            if (ApplyPurchase == null) {
              ApplyPurchase = new global::ApplyPurchaseResponse();
            }
            ApplyPurchase.MergeFrom(other.ApplyPurchase);
            break;
          case ValueOneofCase.LevelUpAcknowledge:
            if (LevelUpAcknowledge == null) {
              LevelUpAcknowledge = new global::LevelUpAcknowledgeResponse();
            }
            LevelUpAcknowledge.MergeFrom(other.LevelUpAcknowledge);
            break;
          case ValueOneofCase.PingResponse:
            if (PingResponse == null) {
              PingResponse = new global::PingResponse();
            }
            PingResponse.MergeFrom(other.PingResponse);
            break;
          case ValueOneofCase.SetTutorialStorage:
            if (SetTutorialStorage == null) {
              SetTutorialStorage = new global::SetTutorialStorageResponse();
            }
            SetTutorialStorage.MergeFrom(other.SetTutorialStorage);
            break;
          case ValueOneofCase.GetTutorialStorage:
            if (GetTutorialStorage == null) {
              GetTutorialStorage = new global::GetTutorialStorageResponse();
            }
            GetTutorialStorage.MergeFrom(other.GetTutorialStorage);
            break;
        }

      }

      /// <summary>
      /// Parses one Success body. The switch compares full decoded tag values (for example 162 for
      /// field 20) rather than the byte pairs used in WriteTo. ReadTag returns 0 at the end of the
      /// enclosing length limit, which ends the loop.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
            // Tags outside the 26 known ones, including those for fields 100, 130, 140 and 210,
            // are skipped by wire type and not kept anywhere.
            default:
              input.SkipLastField();
              break;
            // Field 10 (tag 82). Each case follows the same steps: build a new payload, seed it
            // from the current one only when this case is already active so repeats of one field
            // merge, read the length-delimited body into it, then assign it, which switches the
            // oneof.
            case 82: {
              global::AuthAccountResponse subBuilder = new global::AuthAccountResponse();
              if (valueCase_ == ValueOneofCase.AuthAccount) {
                subBuilder.MergeFrom(AuthAccount);
              }
              // The assignment comes after the read, so if ReadMessage throws, the previous
              // payload and case stay in place.
              input.ReadMessage(subBuilder);
              AuthAccount = subBuilder;
              break;
            }
            // Decoded tag 162 is field 20 (20*8+2). It appears on the wire as the bytes 162, 1.
            case 162: {
              global::GetAccountResponse subBuilder = new global::GetAccountResponse();
              if (valueCase_ == ValueOneofCase.GetAccount) {
                subBuilder.MergeFrom(GetAccount);
              }
              input.ReadMessage(subBuilder);
              GetAccount = subBuilder;
              break;
            }
            case 242: {
              global::SetAccountNameResponse subBuilder = new global::SetAccountNameResponse();
              if (valueCase_ == ValueOneofCase.SetAccountName) {
                subBuilder.MergeFrom(SetAccountName);
              }
              input.ReadMessage(subBuilder);
              SetAccountName = subBuilder;
              break;
            }
            // 322 = 40*8+2, field 40; WriteTo produces it as 194, 2.
            case 322: {
              global::GetCharacterSlotsResponse subBuilder = new global::GetCharacterSlotsResponse();
              if (valueCase_ == ValueOneofCase.GetCharacterSlots) {
                subBuilder.MergeFrom(GetCharacterSlots);
              }
              input.ReadMessage(subBuilder);
              GetCharacterSlots = subBuilder;
              break;
            }
            case 402: {
              global::GetCreatableClassesResponse subBuilder = new global::GetCreatableClassesResponse();
              if (valueCase_ == ValueOneofCase.GetCreatableClasses) {
                subBuilder.MergeFrom(GetCreatableClasses);
              }
              input.ReadMessage(subBuilder);
              GetCreatableClasses = subBuilder;
              break;
            }
            case 482: {
              global::CreateCharacterResponse subBuilder = new global::CreateCharacterResponse();
              if (valueCase_ == ValueOneofCase.CreateCharacter) {
                subBuilder.MergeFrom(CreateCharacter);
              }
              input.ReadMessage(subBuilder);
              CreateCharacter = subBuilder;
              break;
            }
            case 562: {
              global::SetActiveCharacterResponse subBuilder = new global::SetActiveCharacterResponse();
              if (valueCase_ == ValueOneofCase.SetActiveCharacter) {
                subBuilder.MergeFrom(SetActiveCharacter);
              }
              input.ReadMessage(subBuilder);
              SetActiveCharacter = subBuilder;
              break;
            }
            case 642: {
              global::GetEquippableItemsResponse subBuilder = new global::GetEquippableItemsResponse();
              if (valueCase_ == ValueOneofCase.GetEquippableItems) {
                subBuilder.MergeFrom(GetEquippableItems);
              }
              input.ReadMessage(subBuilder);
              GetEquippableItems = subBuilder;
              break;
            }
            case 722: {
              global::EquipItemResponse subBuilder = new global::EquipItemResponse();
              if (valueCase_ == ValueOneofCase.EquipItem) {
                subBuilder.MergeFrom(EquipItem);
              }
              input.ReadMessage(subBuilder);
              EquipItem = subBuilder;
              break;
            }
            // 882 = 110*8+2, field 110. Tags for the unused field 100 (802) fall to the default
            // branch.
            case 882: {
              global::JoinMatchmakingResponse subBuilder = new global::JoinMatchmakingResponse();
              if (valueCase_ == ValueOneofCase.JoinMatchmaking) {
                subBuilder.MergeFrom(JoinMatchmaking);
              }
              input.ReadMessage(subBuilder);
              JoinMatchmaking = subBuilder;
              break;
            }
            case 962: {
              global::LeaveMatchmakingResponse subBuilder = new global::LeaveMatchmakingResponse();
              if (valueCase_ == ValueOneofCase.LeaveMatchmaking) {
                subBuilder.MergeFrom(LeaveMatchmaking);
              }
              input.ReadMessage(subBuilder);
              LeaveMatchmaking = subBuilder;
              break;
            }
            // 1202 = 150*8+2, field 150.
            case 1202: {
              global::BuyLootBoxResponse subBuilder = new global::BuyLootBoxResponse();
              if (valueCase_ == ValueOneofCase.BuyLootBox) {
                subBuilder.MergeFrom(BuyLootBox);
              }
              input.ReadMessage(subBuilder);
              BuyLootBox = subBuilder;
              break;
            }
            case 1282: {
              global::OpenLootBoxResponse subBuilder = new global::OpenLootBoxResponse();
              if (valueCase_ == ValueOneofCase.OpenLootBox) {
                subBuilder.MergeFrom(OpenLootBox);
              }
              input.ReadMessage(subBuilder);
              OpenLootBox = subBuilder;
              break;
            }
            case 1362: {
              global::GetGameResultResponse subBuilder = new global::GetGameResultResponse();
              if (valueCase_ == ValueOneofCase.GetGameResult) {
                subBuilder.MergeFrom(GetGameResult);
              }
              input.ReadMessage(subBuilder);
              GetGameResult = subBuilder;
              break;
            }
            case 1442: {
              global::ScrapItemResponse subBuilder = new global::ScrapItemResponse();
              if (valueCase_ == ValueOneofCase.ScrapItem) {
                subBuilder.MergeFrom(ScrapItem);
              }
              input.ReadMessage(subBuilder);
              ScrapItem = subBuilder;
              break;
            }
            case 1522: {
              global::SetItemsNotNewResponse subBuilder = new global::SetItemsNotNewResponse();
              if (valueCase_ == ValueOneofCase.SetItemsNotNew) {
                subBuilder.MergeFrom(SetItemsNotNew);
              }
              input.ReadMessage(subBuilder);
              SetItemsNotNew = subBuilder;
              break;
            }
            case 1602: {
              global::GetConfigResponse subBuilder = new global::GetConfigResponse();
              if (valueCase_ == ValueOneofCase.GetConfig) {
                subBuilder.MergeFrom(GetConfig);
              }
              input.ReadMessage(subBuilder);
              GetConfig = subBuilder;
              break;
            }
            case 1762: {
              global::GetRankStateResponse subBuilder = new global::GetRankStateResponse();
              if (valueCase_ == ValueOneofCase.GetRankState) {
                subBuilder.MergeFrom(GetRankState);
              }
              input.ReadMessage(subBuilder);
              GetRankState = subBuilder;
              break;
            }
            case 1842: {
              global::GetLocalRankGroupResponse subBuilder = new global::GetLocalRankGroupResponse();
              if (valueCase_ == ValueOneofCase.GetLocalRankGroup) {
                subBuilder.MergeFrom(GetLocalRankGroup);
              }
              input.ReadMessage(subBuilder);
              GetLocalRankGroup = subBuilder;
              break;
            }
            case 1922: {
              global::GetGlobalRankTopResponse subBuilder = new global::GetGlobalRankTopResponse();
              if (valueCase_ == ValueOneofCase.GetGlobalRankTop) {
                subBuilder.MergeFrom(GetGlobalRankTop);
              }
              input.ReadMessage(subBuilder);
              GetGlobalRankTop = subBuilder;
              break;
            }
            case 2002: {
              global::RankChangesAcknowledgeResponse subBuilder = new global::RankChangesAcknowledgeResponse();
              if (valueCase_ == ValueOneofCase.RankChangesAcknowledge) {
                subBuilder.MergeFrom(RankChangesAcknowledge);
              }
              input.ReadMessage(subBuilder);
              RankChangesAcknowledge = subBuilder;
              break;
            }
            case 2082: {
              global::ApplyPurchaseResponse subBuilder = new global::ApplyPurchaseResponse();
              if (valueCase_ == ValueOneofCase.ApplyPurchase) {
                subBuilder.MergeFrom(ApplyPurchase);
              }
              input.ReadMessage(subBuilder);
              ApplyPurchase = subBuilder;
              break;
            }
            case 2162: {
              global::LevelUpAcknowledgeResponse subBuilder = new global::LevelUpAcknowledgeResponse();
              if (valueCase_ == ValueOneofCase.LevelUpAcknowledge) {
                subBuilder.MergeFrom(LevelUpAcknowledge);
              }
              input.ReadMessage(subBuilder);
              LevelUpAcknowledge = subBuilder;
              break;
            }
            // 2242 = 280*8+2, field 280, whose payload type is also called PingResponse.
            case 2242: {
              global::PingResponse subBuilder = new global::PingResponse();
              if (valueCase_ == ValueOneofCase.PingResponse) {
                subBuilder.MergeFrom(PingResponse);
              }
              input.ReadMessage(subBuilder);
              PingResponse = subBuilder;
              break;
            }
            case 2322: {
              global::SetTutorialStorageResponse subBuilder = new global::SetTutorialStorageResponse();
              if (valueCase_ == ValueOneofCase.SetTutorialStorage) {
                subBuilder.MergeFrom(SetTutorialStorage);
              }
              input.ReadMessage(subBuilder);
              SetTutorialStorage = subBuilder;
              break;
            }
            // 2402 = 300*8+2, the highest field in this oneof.
            case 2402: {
              global::GetTutorialStorageResponse subBuilder = new global::GetTutorialStorageResponse();
              if (valueCase_ == ValueOneofCase.GetTutorialStorage) {
                subBuilder.MergeFrom(GetTutorialStorage);
              }
              input.ReadMessage(subBuilder);
              // Assigning here replaces any other active payload, so when a stream carries two
              // different members, the one read last wins.
              GetTutorialStorage = subBuilder;
              break;
            }
          }
        }
      }

    }

    /// <summary>
    /// Failure payload: a oneof with two members, ServerError (field 10) and
    /// UnsupportedClientVersion (field 13), stored with the same object-plus-case pattern as
    /// Success. Fields 11 and 12 are not used.
    /// </summary>
    public sealed class Error : pb::IMessage<Error>
    {
      /// <summary>
      /// Static parser producing an empty Error per parse, reached through Parser.
      /// </summary>
      private static readonly pb::MessageParser<Error> _parser = new pb::MessageParser<Error>(() => new Error());

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Error() {
      }

      /// <summary>
      /// Copy constructor for Clone. Only the active member is cloned, and a None source yields an
      /// empty Error. Passing null throws when other.ValueCase is read.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Error(Error other) : this() {
        switch (other.ValueCase) {
          case ValueOneofCase.ServerError:
            ServerError = other.ServerError.Clone();
            break;
          case ValueOneofCase.UnsupportedClientVersion:
            UnsupportedClientVersion = other.UnsupportedClientVersion.Clone();
            break;
        }

      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static pb::MessageParser<Error> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static pbr::MessageDescriptor Descriptor {
        // Entry 1 among the envelope's nested types, right after Success at entry 0.
        get { return global::ResponseEnvelope.Descriptor.NestedTypes[1]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      /// <summary>
      /// Delegates to the copy constructor, so the clone owns its own payload object.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Error Clone() {
        return new Error(this);
      }

      /// <summary>Field number for the "server_error" field.</summary>
      public const int ServerErrorFieldNumber = 10;
      /// <summary>
      /// Returns the payload only while the case is ServerError, otherwise null. Setting a non-null
      /// value drops any UnsupportedClientVersion, and setting null clears whichever member was
      /// active.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::ServerError ServerError {
        get { return valueCase_ == ValueOneofCase.ServerError ? (global::ServerError) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.ServerError;
        }
      }

      /// <summary>Field number for the "unsupported_client_version" field.</summary>
      public const int UnsupportedClientVersionFieldNumber = 13;
      /// <summary>
      /// Same pattern for field 13. Its case value is 13 rather than 11, so it contributes 13 to
      /// GetHashCode.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::UnsupportedClientVersion UnsupportedClientVersion {
        get { return valueCase_ == ValueOneofCase.UnsupportedClientVersion ? (global::UnsupportedClientVersion) value_ : null; }
        set {
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.UnsupportedClientVersion;
        }
      }

      /// <summary>
      /// Shared storage for the two members, interpreted through valueCase_.
      /// </summary>
      private object value_;
      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        None = 0,
        ServerError = 10,
        UnsupportedClientVersion = 13,
      }
      /// <summary>
      /// Defaults to None, so a new Error has no payload.
      /// </summary>
      private ValueOneofCase valueCase_ = ValueOneofCase.None;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      /// <summary>
      /// Resets both the case and the stored object, leaving an Error that serializes to zero
      /// bytes.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void ClearValue() {
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override bool Equals(object other) {
        return Equals(other as Error);
      }

      /// <summary>
      /// Null is never equal and the same reference always is. The two property comparisons see
      /// null for the inactive member, so only the active payload is compared, and the final line
      /// requires matching cases.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public bool Equals(Error other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (!object.Equals(ServerError, other.ServerError)) return false;
        if (!object.Equals(UnsupportedClientVersion, other.UnsupportedClientVersion)) return false;
        if (ValueCase != other.ValueCase) return false;
        return true;
      }

      /// <summary>
      /// 1 XOR the active payload's hash XOR the case number. Example: ServerError active with
      /// payload hash h gives 1 ^ h ^ 10; an empty Error gives 1.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override int GetHashCode() {
        int hash = 1;
        if (valueCase_ == ValueOneofCase.ServerError) hash ^= ServerError.GetHashCode();
        if (valueCase_ == ValueOneofCase.UnsupportedClientVersion) hash ^= UnsupportedClientVersion.GetHashCode();
        hash ^= (int) valueCase_;
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      /// <summary>
      /// Tags are 10*8+2 = 82 and 13*8+2 = 106, each a single byte because both are below 128. At
      /// most one block runs.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void WriteTo(pb::CodedOutputStream output) {
        if (valueCase_ == ValueOneofCase.ServerError) {
          output.WriteRawTag(82);
          output.WriteMessage(ServerError);
        }
        if (valueCase_ == ValueOneofCase.UnsupportedClientVersion) {
          output.WriteRawTag(106);
          output.WriteMessage(UnsupportedClientVersion);
        }
      }

      /// <summary>
      /// One tag byte plus the length-prefixed body for whichever member is active; 0 for an empty
      /// Error. It has to stay in step with WriteTo.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int CalculateSize() {
        int size = 0;
        if (valueCase_ == ValueOneofCase.ServerError) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(ServerError);
        }
        if (valueCase_ == ValueOneofCase.UnsupportedClientVersion) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(UnsupportedClientVersion);
        }
        return size;
      }

      /// <summary>
      /// Null or a None source changes nothing. A matching case merges into the existing payload in
      /// place, and a different case creates a fresh payload that replaces the current one through
      /// its setter.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(Error other) {
        if (other == null) {
          return;
        }
        switch (other.ValueCase) {
          case ValueOneofCase.ServerError:
            if (ServerError == null) {
              ServerError = new global::ServerError();
            }
            ServerError.MergeFrom(other.ServerError);
            break;
          case ValueOneofCase.UnsupportedClientVersion:
            if (UnsupportedClientVersion == null) {
              UnsupportedClientVersion = new global::UnsupportedClientVersion();
            }
            UnsupportedClientVersion.MergeFrom(other.UnsupportedClientVersion);
            break;
        }

      }

      /// <summary>
      /// Parses one Error body until ReadTag returns 0 at the end of its length limit. Unknown
      /// tags, including those for fields 11 and 12, are skipped and discarded.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
            default:
              input.SkipLastField();
              break;
            // Field 10. The builder is seeded from the current ServerError only if that case is
            // active, then filled from the stream, then assigned, which makes ServerError the
            // active case.
            case 82: {
              global::ServerError subBuilder = new global::ServerError();
              if (valueCase_ == ValueOneofCase.ServerError) {
                subBuilder.MergeFrom(ServerError);
              }
              input.ReadMessage(subBuilder);
              ServerError = subBuilder;
              break;
            }
            // 106 = 13*8+2, field 13. Same seed, read and replace steps; this assignment drops any
            // ServerError read earlier in the same stream.
            case 106: {
              global::UnsupportedClientVersion subBuilder = new global::UnsupportedClientVersion();
              if (valueCase_ == ValueOneofCase.UnsupportedClientVersion) {
                subBuilder.MergeFrom(UnsupportedClientVersion);
              }
              input.ReadMessage(subBuilder);
              UnsupportedClientVersion = subBuilder;
              break;
            }
          }
        }
      }

    }

  }
  #endregion

}

#endregion

#endregion Designer generated code
