/*
 * Holds a client configuration bundle as protobuf messages and moves it to and from the protobuf
 * wire format. ClientMetaConfig carries six optional sub-messages plus two repeated lists, and
 * StatValueRange pairs a stat Id with float Min and Max bounds. Bytes come in through
 * MergeFrom(CodedInputStream), which reads tags until the stream ends and routes each one to its
 * field. Bytes go out through CalculateSize and WriteTo, which walk the fields in field-number
 * order and skip unset ones. Clone, Equals, GetHashCode and MergeFrom(other) all cover the same
 * field set, so a field added to one must be added to every one.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.solvovel.aftermath.gameconfig.model.client.transport {

  /// <summary>
  /// A null sub-message field means the field is absent, so WriteTo and CalculateSize skip it and
  /// Equals treats two nulls as matching.
  /// </summary>
  public sealed class ClientMetaConfig : pb::IMessage<ClientMetaConfig> {
    /// <summary>
    /// The factory gives the parser an empty instance, which it then fills by calling
    /// MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<ClientMetaConfig> _parser = new pb::MessageParser<ClientMetaConfig>(() => new ClientMetaConfig());
    public static pb::MessageParser<ClientMetaConfig> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Relies on ClientMetaConfig being message type index 0 in the reflection descriptor, and
      // StatValueRange uses index 1, so the two indexes must follow the order of the message types
      // there.
      get { return global::com.solvovel.aftermath.gameconfig.model.client.transport.ClientMetaConfigReflection.Descriptor.MessageTypes[0]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public const int LootBoxesConfigFieldNumber = 1;
    /// <summary>
    /// The setter stores the reference as given, with no copy, so the caller and this message share
    /// that sub-message.
    /// </summary>
    private global::com.solvovel.aftermath.gameconfig.model.client.transport.LootBoxesConfig lootBoxesConfig_;
    public global::com.solvovel.aftermath.gameconfig.model.client.transport.LootBoxesConfig LootBoxesConfig {
      get { return lootBoxesConfig_; }
      set {
        lootBoxesConfig_ = value;
      }
    }

    public const int LeaderboardConfigFieldNumber = 2;
    private global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig leaderboardConfig_;
    public global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig LeaderboardConfig {
      get { return leaderboardConfig_; }
      set {
        leaderboardConfig_ = value;
      }
    }

    public const int CharacterLevelConfigFieldNumber = 3;
    private global::com.solvovel.aftermath.gameconfig.model.client.transport.CharacterLevelConfig characterLevelConfig_;
    public global::com.solvovel.aftermath.gameconfig.model.client.transport.CharacterLevelConfig CharacterLevelConfig {
      get { return characterLevelConfig_; }
      set {
        characterLevelConfig_ = value;
      }
    }

    public const int LootBoxShopItemsConfigFieldNumber = 4;
    private global::com.solvovel.aftermath.gameconfig.model.client.transport.LootBoxShopItemsConfig lootBoxShopItemsConfig_;
    public global::com.solvovel.aftermath.gameconfig.model.client.transport.LootBoxShopItemsConfig LootBoxShopItemsConfig {
      get { return lootBoxShopItemsConfig_; }
      set {
        lootBoxShopItemsConfig_ = value;
      }
    }

    public const int ProductsConfigFieldNumber = 5;
    private global::com.solvovel.aftermath.gameconfig.model.client.transport.ProductsConfig productsConfig_;
    public global::com.solvovel.aftermath.gameconfig.model.client.transport.ProductsConfig ProductsConfig {
      get { return productsConfig_; }
      set {
        productsConfig_ = value;
      }
    }

    public const int CharactersFieldNumber = 6;
    /// <summary>
    /// A tag packs the field number and wire type as (number &lt;&lt; 3) | type, so field 6 with
    /// length-delimited type 2 gives 48 + 2 = 50, and every element is written and read under that
    /// tag.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.solvovel.aftermath.gameconfig.model.transport.CharacterClass> _repeated_characters_codec
        = pb::FieldCodec.ForMessage(50, global::com.solvovel.aftermath.gameconfig.model.transport.CharacterClass.Parser);
    /// <summary>
    /// The list has only a getter, so callers change it in place, and it starts empty rather than
    /// null.
    /// </summary>
    private readonly pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.transport.CharacterClass> characters_ = new pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.transport.CharacterClass>();
    public pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.transport.CharacterClass> Characters {
      get { return characters_; }
    }

    public const int StatValueRangesFieldNumber = 7;
    /// <summary>
    /// Field 7, length-delimited: (7 &lt;&lt; 3) | 2 = 58.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.solvovel.aftermath.gameconfig.model.client.transport.StatValueRange> _repeated_statValueRanges_codec
        = pb::FieldCodec.ForMessage(58, global::com.solvovel.aftermath.gameconfig.model.client.transport.StatValueRange.Parser);
    private readonly pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.client.transport.StatValueRange> statValueRanges_ = new pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.client.transport.StatValueRange>();
    public pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.client.transport.StatValueRange> StatValueRanges {
      get { return statValueRanges_; }
    }

    public const int HintsConfigFieldNumber = 8;
    private global::com.solvovel.aftermath.gameconfig.model.client.transport.HintsConfig hintsConfig_;
    public global::com.solvovel.aftermath.gameconfig.model.client.transport.HintsConfig HintsConfig {
      get { return hintsConfig_; }
      set {
        hintsConfig_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ClientMetaConfig() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ClientMetaConfig(ClientMetaConfig other) : this() {
      // Each present sub-message is cloned, so the copy shares no mutable sub-object with the
      // source; null stays null.
      LootBoxesConfig = other.lootBoxesConfig_ != null ? other.LootBoxesConfig.Clone() : null;
      LeaderboardConfig = other.leaderboardConfig_ != null ? other.LeaderboardConfig.Clone() : null;
      CharacterLevelConfig = other.characterLevelConfig_ != null ? other.CharacterLevelConfig.Clone() : null;
      LootBoxShopItemsConfig = other.lootBoxShopItemsConfig_ != null ? other.LootBoxShopItemsConfig.Clone() : null;
      ProductsConfig = other.productsConfig_ != null ? other.ProductsConfig.Clone() : null;
      // Readonly list fields may still be reassigned here because this is a constructor, and each
      // one gets a cloned list.
      characters_ = other.characters_.Clone();
      statValueRanges_ = other.statValueRanges_.Clone();
      HintsConfig = other.hintsConfig_ != null ? other.HintsConfig.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ClientMetaConfig Clone() {
      return new ClientMetaConfig(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // Passing any non-ClientMetaConfig object, or null, makes the 'as' yield null, so the typed
      // overload returns false.
      return Equals(other as ClientMetaConfig);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ClientMetaConfig other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals returns true when both sides are null and otherwise defers to the
      // sub-message's own Equals.
      if (!object.Equals(LootBoxesConfig, other.LootBoxesConfig)) return false;
      if (!object.Equals(LeaderboardConfig, other.LeaderboardConfig)) return false;
      if (!object.Equals(CharacterLevelConfig, other.CharacterLevelConfig)) return false;
      if (!object.Equals(LootBoxShopItemsConfig, other.LootBoxShopItemsConfig)) return false;
      if (!object.Equals(ProductsConfig, other.ProductsConfig)) return false;
      // Repeated lists are compared element by element in order, so the same entries in a
      // different order count as unequal.
      if(!characters_.Equals(other.characters_)) return false;
      if(!statValueRanges_.Equals(other.statValueRanges_)) return false;
      if (!object.Equals(HintsConfig, other.HintsConfig)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // XOR of the present fields' hashes from a seed of 1, so equal messages hash equally; absent
      // sub-messages add nothing.
      int hash = 1;
      if (lootBoxesConfig_ != null) hash ^= LootBoxesConfig.GetHashCode();
      if (leaderboardConfig_ != null) hash ^= LeaderboardConfig.GetHashCode();
      if (characterLevelConfig_ != null) hash ^= CharacterLevelConfig.GetHashCode();
      if (lootBoxShopItemsConfig_ != null) hash ^= LootBoxShopItemsConfig.GetHashCode();
      if (productsConfig_ != null) hash ^= ProductsConfig.GetHashCode();
      hash ^= characters_.GetHashCode();
      hash ^= statValueRanges_.GetHashCode();
      if (hintsConfig_ != null) hash ^= HintsConfig.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Renders the message as JSON text for logs and debugging, not for the wire.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (lootBoxesConfig_ != null) {
        // Field 1, length-delimited: (1 << 3) | 2 = 10; later tags rise by 8 per field number (18,
        // 26, 34, 42, 66).
        output.WriteRawTag(10);
        // WriteMessage writes a length prefix and then the sub-message body.
        output.WriteMessage(LootBoxesConfig);
      }
      if (leaderboardConfig_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(LeaderboardConfig);
      }
      if (characterLevelConfig_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(CharacterLevelConfig);
      }
      if (lootBoxShopItemsConfig_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(LootBoxShopItemsConfig);
      }
      if (productsConfig_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(ProductsConfig);
      }
      // Writes one tagged entry per list element, so an empty list writes nothing.
      characters_.WriteTo(output, _repeated_characters_codec);
      statValueRanges_.WriteTo(output, _repeated_statValueRanges_codec);
      if (hintsConfig_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(HintsConfig);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (lootBoxesConfig_ != null) {
        // The 1 is the tag byte, since every tag here is below 128 and fits one varint byte;
        // ComputeMessageSize already counts the length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(LootBoxesConfig);
      }
      if (leaderboardConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(LeaderboardConfig);
      }
      if (characterLevelConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CharacterLevelConfig);
      }
      if (lootBoxShopItemsConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(LootBoxShopItemsConfig);
      }
      if (productsConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProductsConfig);
      }
      // The list computes its own total, tags included, and an empty list adds 0.
      size += characters_.CalculateSize(_repeated_characters_codec);
      size += statValueRanges_.CalculateSize(_repeated_statValueRanges_codec);
      if (hintsConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HintsConfig);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ClientMetaConfig other) {
      // Merging null leaves this message unchanged.
      if (other == null) {
        return;
      }
      if (other.lootBoxesConfig_ != null) {
        // An absent target sub-message is first created empty and then merged, so fields already
        // set here survive unless the source overrides them.
        if (lootBoxesConfig_ == null) {
          lootBoxesConfig_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.LootBoxesConfig();
        }
        LootBoxesConfig.MergeFrom(other.LootBoxesConfig);
      }
      if (other.leaderboardConfig_ != null) {
        if (leaderboardConfig_ == null) {
          leaderboardConfig_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig();
        }
        LeaderboardConfig.MergeFrom(other.LeaderboardConfig);
      }
      if (other.characterLevelConfig_ != null) {
        if (characterLevelConfig_ == null) {
          characterLevelConfig_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.CharacterLevelConfig();
        }
        CharacterLevelConfig.MergeFrom(other.CharacterLevelConfig);
      }
      if (other.lootBoxShopItemsConfig_ != null) {
        if (lootBoxShopItemsConfig_ == null) {
          lootBoxShopItemsConfig_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.LootBoxShopItemsConfig();
        }
        LootBoxShopItemsConfig.MergeFrom(other.LootBoxShopItemsConfig);
      }
      if (other.productsConfig_ != null) {
        if (productsConfig_ == null) {
          productsConfig_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.ProductsConfig();
        }
        ProductsConfig.MergeFrom(other.ProductsConfig);
      }
      // Lists are appended, not replaced: with 2 characters here and 3 in the source, this ends
      // with 5, and merging the same source twice duplicates its entries.
      characters_.Add(other.characters_);
      statValueRanges_.Add(other.statValueRanges_);
      if (other.hintsConfig_ != null) {
        if (hintsConfig_ == null) {
          hintsConfig_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.HintsConfig();
        }
        HintsConfig.MergeFrom(other.HintsConfig);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 once the input is exhausted, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags are skipped and not kept, so re-serialising drops them.
            input.SkipLastField();
            break;
          case 10: {
            if (lootBoxesConfig_ == null) {
              lootBoxesConfig_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.LootBoxesConfig();
            }
            // ReadMessage merges into the existing instance, so if the same tag appears twice in a
            // stream, both occurrences are combined into one sub-message rather than the second
            // replacing the first.
            input.ReadMessage(lootBoxesConfig_);
            break;
          }
          case 18: {
            if (leaderboardConfig_ == null) {
              leaderboardConfig_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig();
            }
            input.ReadMessage(leaderboardConfig_);
            break;
          }
          case 26: {
            if (characterLevelConfig_ == null) {
              characterLevelConfig_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.CharacterLevelConfig();
            }
            input.ReadMessage(characterLevelConfig_);
            break;
          }
          case 34: {
            if (lootBoxShopItemsConfig_ == null) {
              lootBoxShopItemsConfig_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.LootBoxShopItemsConfig();
            }
            input.ReadMessage(lootBoxShopItemsConfig_);
            break;
          }
          case 42: {
            if (productsConfig_ == null) {
              productsConfig_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.ProductsConfig();
            }
            input.ReadMessage(productsConfig_);
            break;
          }
          case 50: {
            // Each occurrence of tag 50 appends one decoded CharacterClass to the list.
            characters_.AddEntriesFrom(input, _repeated_characters_codec);
            break;
          }
          case 58: {
            statValueRanges_.AddEntriesFrom(input, _repeated_statValueRanges_codec);
            break;
          }
          case 66: {
            if (hintsConfig_ == null) {
              hintsConfig_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.HintsConfig();
            }
            input.ReadMessage(hintsConfig_);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// A stat Id with float bounds Min and Max; the code does not check that Min is at most Max.
  /// </summary>
  public sealed class StatValueRange : pb::IMessage<StatValueRange> {
    private static readonly pb::MessageParser<StatValueRange> _parser = new pb::MessageParser<StatValueRange>(() => new StatValueRange());
    public static pb::MessageParser<StatValueRange> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::com.solvovel.aftermath.gameconfig.model.client.transport.ClientMetaConfigReflection.Descriptor.MessageTypes[1]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public const int IdFieldNumber = 1;
    /// <summary>
    /// Null means no Id is set, which WriteTo and CalculateSize treat as absent.
    /// </summary>
    private global::com.solvovel.aftermath.gameconfig.model.transport.Stat.Types.Id id_;
    public global::com.solvovel.aftermath.gameconfig.model.transport.Stat.Types.Id Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }

    public const int MinFieldNumber = 2;
    /// <summary>
    /// Defaults to 0, which is also the value that means unset: a Min of 0 is never written, so
    /// after a round trip 0 and absent look the same.
    /// </summary>
    private float min_;
    public float Min {
      get { return min_; }
      set {
        min_ = value;
      }
    }

    public const int MaxFieldNumber = 3;
    private float max_;
    public float Max {
      get { return max_; }
      set {
        max_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public StatValueRange() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public StatValueRange(StatValueRange other) : this() {
      // The Id is cloned so the copy does not share it; the floats are plain value copies.
      Id = other.id_ != null ? other.Id.Clone() : null;
      min_ = other.min_;
      max_ = other.max_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public StatValueRange Clone() {
      return new StatValueRange(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as StatValueRange);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(StatValueRange other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Id, other.Id)) return false;
      // Floats use !=, so a NaN bound makes two distinct instances unequal even when both hold
      // NaN; only the same reference compares equal then.
      if (Min != other.Min) return false;
      if (Max != other.Max) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (id_ != null) hash ^= Id.GetHashCode();
      // A zero bound is left out of the hash, in line with zero being the unset value.
      if (Min != 0F) hash ^= Min.GetHashCode();
      if (Max != 0F) hash ^= Max.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (id_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Id);
      }
      // Since -0F == 0F in C#, a negative zero is also treated as unset and not written.
      if (Min != 0F) {
        // Field 2 with fixed32 wire type 5: (2 << 3) | 5 = 21.
        output.WriteRawTag(21);
        output.WriteFloat(Min);
      }
      if (Max != 0F) {
        // Field 3 with fixed32 wire type 5: (3 << 3) | 5 = 29.
        output.WriteRawTag(29);
        output.WriteFloat(Max);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (id_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Id);
      }
      if (Min != 0F) {
        // One tag byte plus four bytes of fixed-width float, 5 bytes per set bound.
        size += 1 + 4;
      }
      if (Max != 0F) {
        size += 1 + 4;
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(StatValueRange other) {
      if (other == null) {
        return;
      }
      if (other.id_ != null) {
        if (id_ == null) {
          id_ = new global::com.solvovel.aftermath.gameconfig.model.transport.Stat.Types.Id();
        }
        Id.MergeFrom(other.Id);
      }
      // A zero in the source counts as unset, so merging cannot reset a bound back to 0.
      if (other.Min != 0F) {
        Min = other.Min;
      }
      if (other.Max != 0F) {
        Max = other.Max;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            if (id_ == null) {
              id_ = new global::com.solvovel.aftermath.gameconfig.model.transport.Stat.Types.Id();
            }
            input.ReadMessage(id_);
            break;
          }
          case 21: {
            // Reads four raw bytes as a float; a repeated tag 21 simply overwrites the earlier
            // value.
            Min = input.ReadFloat();
            break;
          }
          case 29: {
            Max = input.ReadFloat();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
