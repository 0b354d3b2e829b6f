/*
 * Defines four protobuf messages for game configuration, serialized through Google.Protobuf.
 * LevelProgression pairs an optional CharacterLevel with a list of Stat messages. CharacterClass
 * pairs an optional CharacterClassId with a list of LevelProgression entries. Pistol and Barrel
 * each hold only a list of LevelProgression entries. Every type writes itself with WriteTo, sizes
 * itself with CalculateSize, reads through MergeFrom(CodedInputStream) behind its static Parser,
 * and takes its descriptor by index from GameServerReflection.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.solvovel.aftermath.gameconfig.model.game.transport {

  /// <summary>
  /// Message with field 1 holding one nested level message, which may be absent (null), and field 2
  /// holding a list of Stat messages.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class LevelProgression : pb::IMessage<LevelProgression> {
    /// <summary>
    /// The factory gives each parse a fresh empty instance. The other three messages hand this
    /// parser to their field codecs to read each nested LevelProgression.
    /// </summary>
    private static readonly pb::MessageParser<LevelProgression> _parser = new pb::MessageParser<LevelProgression>(() => new LevelProgression());
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<LevelProgression> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 ties this class to the second message type in the GameServerReflection descriptor,
      // so the order of types there must match.
      get { return global::com.solvovel.aftermath.gameconfig.model.game.transport.GameServerReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public LevelProgression() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public LevelProgression(LevelProgression other) : this() {
      // An absent level stays null in the copy. Otherwise the copy gets its own clone rather than
      // a shared reference.
      level_ = other.level_ != null ? other.level_.Clone() : null;
      // Assigning the readonly field is allowed here because this is a constructor. The cloned
      // list means adding to the copy's list leaves the original's list unchanged.
      stats_ = other.stats_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public LevelProgression Clone() {
      return new LevelProgression(this);
    }

    /// <summary>Field number for the "level" field.</summary>
    public const int LevelFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent: WriteTo, CalculateSize and GetHashCode all skip it.
    /// </summary>
    private com.solvovel.aftermath.gameconfig.model.transport.CharacterLevel level_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public com.solvovel.aftermath.gameconfig.model.transport.CharacterLevel Level {
      get { return level_; }
      set {
        // The setter accepts null, which clears the field so it is no longer written.
        level_ = value;
      }
    }

    /// <summary>Field number for the "stats" field.</summary>
    public const int StatsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is (2 &lt;&lt; 3) | 2: field 2 with the length-delimited wire type. It must stay
    /// equal to the case 18 label in MergeFrom, or stats written here would be skipped on read.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.solvovel.aftermath.gameconfig.model.transport.Stat> _repeated_stats_codec
        = pb::FieldCodec.ForMessage(18, global::com.solvovel.aftermath.gameconfig.model.transport.Stat.Parser);
    /// <summary>
    /// The property has only a getter, so callers change the list in place and can never replace it
    /// or set it to null.
    /// </summary>
    private readonly pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.transport.Stat> stats_ = new pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.transport.Stat>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    public pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.transport.Stat> Stats {
      get { return stats_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as LevelProgression);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(LevelProgression other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null levels as equal. If only one side is null, the result is
      // false.
      if (!object.Equals(Level, other.Level)) return false;
      // The lists are compared element by element in order, so the same stats in a different order
      // make the messages unequal.
      if(!stats_.Equals(other.stats_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      // The hash starts at 1 and XORs in each present field. A null level adds nothing.
      if (level_ != null) hash ^= Level.GetHashCode();
      hash ^= stats_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      if (level_ != null) {
        // Tag 10 is (1 << 3) | 2: field 1, length-delimited. WriteMessage then adds the length
        // prefix and the body.
        output.WriteRawTag(10);
        output.WriteMessage(Level);
      }
      // An empty list writes nothing. Otherwise each Stat is written with its own tag 18.
      stats_.WriteTo(output, _repeated_stats_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (level_ != null) {
        // The 1 counts the single byte of tag 10. ComputeMessageSize adds the length prefix and
        // the body. This must mirror WriteTo exactly.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Level);
      }
      size += stats_.CalculateSize(_repeated_stats_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(LevelProgression other) {
      // A null source is ignored rather than throwing.
      if (other == null) {
        return;
      }
      if (other.level_ != null) {
        if (level_ == null) {
          level_ = new com.solvovel.aftermath.gameconfig.model.transport.CharacterLevel();
        }
        // The incoming level is merged field by field into the existing one, which is created
        // first if absent, instead of replacing it.
        Level.MergeFrom(other.Level);
      }
      // Stats are appended, not replaced, so merging the same source twice doubles the list.
      stats_.Add(other.stats_);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags are skipped, so input carrying extra fields still parses, but those
            // fields are dropped.
            input.SkipLastField();
            break;
          case 10: {
            // If field 1 appears more than once in the input, each occurrence is merged into the
            // same level object.
            if (level_ == null) {
              level_ = new com.solvovel.aftermath.gameconfig.model.transport.CharacterLevel();
            }
            input.ReadMessage(level_);
            break;
          }
          case 18: {
            // Each occurrence of tag 18 appends its entries to the list.
            stats_.AddEntriesFrom(input, _repeated_stats_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Message with field 1 holding an optional CharacterClassId and field 3 holding a list of
  /// LevelProgression entries.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class CharacterClass : pb::IMessage<CharacterClass> {
    private static readonly pb::MessageParser<CharacterClass> _parser = new pb::MessageParser<CharacterClass>(() => new CharacterClass());
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<CharacterClass> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 in the GameServerReflection descriptor's message types.
      get { return global::com.solvovel.aftermath.gameconfig.model.game.transport.GameServerReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public CharacterClass() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public CharacterClass(CharacterClass other) : this() {
      // A null id stays null. A present id is cloned so the copy does not share it.
      id_ = other.id_ != null ? other.id_.Clone() : null;
      // The copy gets its own list of levels.
      levels_ = other.levels_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public CharacterClass Clone() {
      return new CharacterClass(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    private com.solvovel.aftermath.gameconfig.model.transport.CharacterClassId id_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public com.solvovel.aftermath.gameconfig.model.transport.CharacterClassId Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }

    /// <summary>Field number for the "levels" field.</summary>
    public const int LevelsFieldNumber = 3;
    /// <summary>
    /// Tag 26 is (3 &lt;&lt; 3) | 2: field 3, length-delimited. The MergeFrom case 26 must match
    /// it.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression> _repeated_levels_codec
        = pb::FieldCodec.ForMessage(26, global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression.Parser);
    private readonly pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression> levels_ = new pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    public pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression> Levels {
      get { return levels_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as CharacterClass);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(CharacterClass other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Two null ids count as equal. After that the level lists must match in order.
      if (!object.Equals(Id, other.Id)) return false;
      if(!levels_.Equals(other.levels_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      if (id_ != null) hash ^= Id.GetHashCode();
      hash ^= levels_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      if (id_ != null) {
        // The id goes under tag 10 (field 1) before the levels, following field-number order.
        output.WriteRawTag(10);
        output.WriteMessage(Id);
      }
      levels_.WriteTo(output, _repeated_levels_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (id_ != null) {
        // One byte for tag 10 plus the id's length-prefixed size, mirroring WriteTo.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Id);
      }
      size += levels_.CalculateSize(_repeated_levels_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(CharacterClass other) {
      if (other == null) {
        return;
      }
      if (other.id_ != null) {
        if (id_ == null) {
          id_ = new com.solvovel.aftermath.gameconfig.model.transport.CharacterClassId();
        }
        // Merges into the existing id, which is created if absent, so fields already set and not
        // present in the source are kept.
        Id.MergeFrom(other.Id);
      }
      // Levels are appended after the existing ones.
      levels_.Add(other.levels_);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          // Repeated occurrences of field 1 merge into a single id.
          case 10: {
            if (id_ == null) {
              id_ = new com.solvovel.aftermath.gameconfig.model.transport.CharacterClassId();
            }
            input.ReadMessage(id_);
            break;
          }
          // Each LevelProgression under tag 26 is parsed with LevelProgression.Parser and
          // appended.
          case 26: {
            levels_.AddEntriesFrom(input, _repeated_levels_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Message holding only a list of LevelProgression entries at field 1, with descriptor index 3.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class Pistol : pb::IMessage<Pistol> {
    private static readonly pb::MessageParser<Pistol> _parser = new pb::MessageParser<Pistol>(() => new Pistol());
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<Pistol> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::com.solvovel.aftermath.gameconfig.model.game.transport.GameServerReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public Pistol() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public Pistol(Pistol other) : this() {
      // The list is cloned, so later changes to either list do not affect the other.
      levels_ = other.levels_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public Pistol Clone() {
      return new Pistol(this);
    }

    /// <summary>Field number for the "levels" field.</summary>
    public const int LevelsFieldNumber = 1;
    /// <summary>
    /// Here tag 10 is (1 &lt;&lt; 3) | 2 for the levels list. The same number carries the level
    /// field in LevelProgression, because tags are only meaningful within one message.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression> _repeated_levels_codec
        = pb::FieldCodec.ForMessage(10, global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression.Parser);
    private readonly pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression> levels_ = new pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    public pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression> Levels {
      get { return levels_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as Pistol);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(Pistol other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Equality rests entirely on the levels list, compared in order.
      if(!levels_.Equals(other.levels_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      // With one field, the hash is 1 XOR the list's hash.
      hash ^= levels_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      // An empty list writes nothing, so an empty Pistol serializes to zero bytes and
      // CalculateSize returns 0.
      levels_.WriteTo(output, _repeated_levels_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      size += levels_.CalculateSize(_repeated_levels_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(Pistol other) {
      if (other == null) {
        return;
      }
      // Appends the source's levels. A null source is ignored.
      levels_.Add(other.levels_);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          // Each tag 10 appends one LevelProgression. Every other tag is skipped.
          case 10: {
            levels_.AddEntriesFrom(input, _repeated_levels_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Same layout as Pistol, but with descriptor index 4. Because both use tag 10 for the same
  /// element type, bytes written by one parse into the other.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class Barrel : pb::IMessage<Barrel> {
    private static readonly pb::MessageParser<Barrel> _parser = new pb::MessageParser<Barrel>(() => new Barrel());
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<Barrel> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::com.solvovel.aftermath.gameconfig.model.game.transport.GameServerReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public Barrel() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public Barrel(Barrel other) : this() {
      // The copy gets its own list of levels.
      levels_ = other.levels_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public Barrel Clone() {
      return new Barrel(this);
    }

    /// <summary>Field number for the "levels" field.</summary>
    public const int LevelsFieldNumber = 1;
    /// <summary>
    /// Tag 10 again: field 1, length-delimited, parsed with LevelProgression.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression> _repeated_levels_codec
        = pb::FieldCodec.ForMessage(10, global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression.Parser);
    private readonly pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression> levels_ = new pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    public pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression> Levels {
      get { return levels_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as Barrel);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(Barrel other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Only the levels list decides equality, element by element in order.
      if(!levels_.Equals(other.levels_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= levels_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      // Each entry is written with its own tag 10. An empty list writes nothing.
      levels_.WriteTo(output, _repeated_levels_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      size += levels_.CalculateSize(_repeated_levels_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(Barrel other) {
      if (other == null) {
        return;
      }
      // Appends the source's levels, so merging twice duplicates them.
      levels_.Add(other.levels_);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          // Tag 10 appends entries. Unknown tags fall to the default case and are skipped.
          case 10: {
            levels_.AddEntriesFrom(input, _repeated_levels_codec);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
