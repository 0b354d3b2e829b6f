/*
 * Wraps one optional CharacterLevel sub-message as a protobuf message with deep copying, value
 * equality, diagnostic text and binary encoding. WriteTo and CalculateSize both skip the field
 * when it is null, so an empty instance encodes to zero bytes, and the two methods must stay in
 * step. Decoding goes through MergeFrom(CodedInputStream). The static Parser's factory builds the
 * empty instance that this method fills.
 */
using Google.Protobuf;
using System;
public sealed class CharacterLevelUp : IMessage<CharacterLevelUp>
{
  public const int GainedLevelFieldNumber = 1;
  private CharacterLevel gainedLevel_;

  public CharacterLevelUp() {
  }

  public CharacterLevelUp(CharacterLevelUp other) : this() {
    // The nested level is cloned so the copy and the source never share one CharacterLevel; a null
    // field stays null.
    GainedLevel = other.gainedLevel_ != null ? other.GainedLevel.Clone() : null;
  }

  public static MessageParser<CharacterLevelUp> Parser { get { return _parser; } }

  public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
    // Looked up by position, so the index is tied to where this message sits in
    // ResponseReflection's message list.
    get { return ResponseReflection.Descriptor.MessageTypes[27]; }
  }

  Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
    get { return Descriptor; }
  }

  public CharacterLevelUp Clone() {
    return new CharacterLevelUp(this);
  }

  public CharacterLevel GainedLevel {
    get { return gainedLevel_; }
    set {
      gainedLevel_ = value;
    }
  }

  public override bool Equals(object other) {
    return Equals(other as CharacterLevelUp);
  }

  public bool Equals(CharacterLevelUp other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (!object.Equals(GainedLevel, other.GainedLevel)) return false;
    return true;
  }

  public override int GetHashCode() {
    int hash = 1;
    if (gainedLevel_ != null) hash ^= GainedLevel.GetHashCode();
    return hash;
  }

  public override string ToString() {
    return JsonFormatter.ToDiagnosticString(this);
  }

  public void WriteTo(Google.Protobuf.CodedOutputStream output) {
    if (gainedLevel_ != null) {
      // Tag 10 is field 1 with the length-delimited wire type ((1 << 3) | 2).
      output.WriteRawTag(10);
      output.WriteMessage(GainedLevel);
    }
  }

  public int CalculateSize() {
    int size = 0;
    if (gainedLevel_ != null) {
      size += 1 + CodedOutputStream.ComputeMessageSize(GainedLevel);
    }
    return size;
  }

  public void MergeFrom(CharacterLevelUp other) {
    if (other == null) {
      return;
    }
    if (other.gainedLevel_ != null) {
      if (gainedLevel_ == null) {
        gainedLevel_ = new CharacterLevel();
      }
      GainedLevel.MergeFrom(other.GainedLevel);
    }
  }

  public void MergeFrom(Google.Protobuf.CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          input.SkipLastField();
          break;
        // A repeated field-1 record merges into the level already read instead of replacing it.
        case 10: {
          if (gainedLevel_ == null) {
            gainedLevel_ = new CharacterLevel();
          }
          input.ReadMessage(gainedLevel_);
          break;
        }
      }
    }
  }

  private static readonly MessageParser<CharacterLevelUp> _parser = new MessageParser<CharacterLevelUp>(() => new CharacterLevelUp());
}
