/*
 * Holds two client configuration messages in the Protocol Buffers binary format: a character class
 * with a per-level list of stats, and a leaderboard made of ranks, each with an identifier string
 * and a points threshold. Every message type follows the same cycle. A static parser builds an
 * empty instance and fills it through MergeFrom(CodedInputStream), which reads tags until the
 * input ends. WriteTo emits the same tags back, and CalculateSize must predict exactly the bytes
 * WriteTo produces. Parents delegate nested fields to their children, so parsing, writing,
 * cloning, comparing and merging walk down from LeaderboardConfig to RankConfig to RankId and
 * RankPoints, or from CharacterClass to LevelProgression.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.solvovel.aftermath.gameconfig.model.client.transport {
  #region Messages
  /// <summary>
  /// Message pairing a class identifier (field 1) with an ordered list of level entries (field 3).
  /// Id may be null after parsing when field 1 was absent, while Levels is always a list, possibly
  /// empty.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class CharacterClass : pb::IMessage<CharacterClass> {
    /// <summary>
    /// Shared parser whose factory supplies a fresh empty CharacterClass for each parse, which
    /// MergeFrom(CodedInputStream) then fills.
    /// </summary>
    private static readonly pb::MessageParser<CharacterClass> _parser = new pb::MessageParser<CharacterClass>(() => new CharacterClass());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<CharacterClass> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 4 selects this message's entry in the top-level message list of the reflection
      // descriptor; reflection and JSON formatting rely on that entry describing this type.
      get { return global::com.solvovel.aftermath.gameconfig.model.client.transport.ClientMetaConfigReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public CharacterClass() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public CharacterClass(CharacterClass other) : this() {
      // Calls Clone on a present Id instead of sharing the reference; a null Id stays null.
      Id = other.id_ != null ? other.Id.Clone() : null;
      // Clones the level list, so adding or removing entries on the copy leaves the source list
      // untouched.
      levels_ = other.levels_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public CharacterClass Clone() {
      return new CharacterClass(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// Null means field 1 is absent; WriteTo, CalculateSize and GetHashCode each test this before
    /// touching Id.
    /// </summary>
    private global::com.solvovel.aftermath.gameconfig.model.transport.CharacterClassId id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::com.solvovel.aftermath.gameconfig.model.transport.CharacterClassId Id {
      get { return id_; }
      // Stores any value including null, which clears the field; the object itself is kept, not
      // copied, so the caller and this message share it.
      set {
        id_ = value;
      }
    }

    /// <summary>Field number for the "levels" field.</summary>
    public const int LevelsFieldNumber = 3;
    /// <summary>
    /// Codec for the repeated levels field: 26 is the tag (3 &lt;&lt; 3) | 2, field number 3 with
    /// the length-delimited wire type, and Parser builds each element. The same codec serves
    /// writing, sizing and reading, which keeps the three in step.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.solvovel.aftermath.gameconfig.model.client.transport.CharacterClass.Types.LevelProgression> _repeated_levels_codec
        = pb::FieldCodec.ForMessage(26, global::com.solvovel.aftermath.gameconfig.model.client.transport.CharacterClass.Types.LevelProgression.Parser);
    /// <summary>
    /// Readonly and created once, so Levels never returns null; callers change the list in place
    /// rather than replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.client.transport.CharacterClass.Types.LevelProgression> levels_ = new pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.client.transport.CharacterClass.Types.LevelProgression>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.client.transport.CharacterClass.Types.LevelProgression> Levels {
      get { return levels_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as CharacterClass);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(CharacterClass other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Id, other.Id)) return false;
      if(!levels_.Equals(other.levels_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each present field's hash; skipping a null Id keeps messages that
      // Equals calls equal at equal hashes.
      int hash = 1;
      if (id_ != null) hash ^= Id.GetHashCode();
      hash ^= levels_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      // Returns JSON text meant for logging and debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (id_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Id);
      }
      levels_.WriteTo(output, _repeated_levels_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Must equal the byte count of WriteTo. The 1 counts the tag byte 10, since any tag below
      // 128 fits in a single varint byte; ComputeMessageSize covers the length prefix plus the
      // body.
      int size = 0;
      if (id_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Id);
      }
      size += levels_.CalculateSize(_repeated_levels_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(CharacterClass other) {
      if (other == null) {
        return;
      }
      if (other.id_ != null) {
        if (id_ == null) {
          id_ = new global::com.solvovel.aftermath.gameconfig.model.transport.CharacterClassId();
        }
        Id.MergeFrom(other.Id);
      }
      levels_.Add(other.levels_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            // When field 1 occurs more than once, later occurrences are merged into the same Id
            // object rather than replacing it.
            if (id_ == null) {
              id_ = new global::com.solvovel.aftermath.gameconfig.model.transport.CharacterClassId();
            }
            input.ReadMessage(id_);
            break;
          }
          case 26: {
            // Each tag-26 record appends one LevelProgression, so the list keeps wire order.
            levels_.AddEntriesFrom(input, _repeated_levels_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the CharacterClass message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// One entry of the level list: a CharacterLevel (field 1, may be null) plus its stats (field
      /// 2, always a list). It is written, sized, compared, cloned and merged like its parent, and
      /// its descriptor is the first nested type (index 0) of CharacterClass.
      /// </summary>
      public sealed class LevelProgression : pb::IMessage<LevelProgression> {
        private static readonly pb::MessageParser<LevelProgression> _parser = new pb::MessageParser<LevelProgression>(() => new LevelProgression());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<LevelProgression> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::com.solvovel.aftermath.gameconfig.model.client.transport.CharacterClass.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public LevelProgression() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public LevelProgression(LevelProgression other) : this() {
          // Clones a present Level and the stats list so the copy's list is independent; a null
          // Level stays null.
          Level = other.level_ != null ? other.Level.Clone() : null;
          stats_ = other.stats_.Clone();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public LevelProgression Clone() {
          return new LevelProgression(this);
        }

        /// <summary>Field number for the "level" field.</summary>
        public const int LevelFieldNumber = 1;
        private global::com.solvovel.aftermath.gameconfig.model.transport.CharacterLevel level_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::com.solvovel.aftermath.gameconfig.model.transport.CharacterLevel Level {
          get { return level_; }
          set {
            level_ = value;
          }
        }

        /// <summary>Field number for the "stats" field.</summary>
        public const int StatsFieldNumber = 2;
        /// <summary>
        /// Tag 18 is (2 &lt;&lt; 3) | 2, field 2 with the length-delimited wire type; each Stat is
        /// read with Stat.Parser and written as its own record.
        /// </summary>
        private static readonly pb::FieldCodec<global::com.solvovel.aftermath.gameconfig.model.transport.Stat> _repeated_stats_codec
            = pb::FieldCodec.ForMessage(18, global::com.solvovel.aftermath.gameconfig.model.transport.Stat.Parser);
        private readonly pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.transport.Stat> stats_ = new pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.transport.Stat>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.transport.Stat> Stats {
          get { return stats_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
          return Equals(other as LevelProgression);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(LevelProgression other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(Level, other.Level)) return false;
          if(!stats_.Equals(other.stats_)) return false;
          return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
          int hash = 1;
          // A null Level adds nothing, matching Equals, which treats two null Levels as equal.
          if (level_ != null) hash ^= Level.GetHashCode();
          hash ^= stats_.GetHashCode();
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          if (level_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(Level);
          }
          stats_.WriteTo(output, _repeated_stats_codec);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
          int size = 0;
          if (level_ != null) {
            // One tag byte plus the length prefix and body of Level; this must mirror WriteTo.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Level);
          }
          size += stats_.CalculateSize(_repeated_stats_codec);
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(LevelProgression other) {
          if (other == null) {
            return;
          }
          if (other.level_ != null) {
            if (level_ == null) {
              level_ = new global::com.solvovel.aftermath.gameconfig.model.transport.CharacterLevel();
            }
            Level.MergeFrom(other.Level);
          }
          stats_.Add(other.stats_);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          // The loop ends when ReadTag returns 0. A repeated tag 10 merges into the one Level,
          // while each tag 18 appends one Stat.
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 10: {
                if (level_ == null) {
                  level_ = new global::com.solvovel.aftermath.gameconfig.model.transport.CharacterLevel();
                }
                input.ReadMessage(level_);
                break;
              }
              case 18: {
                stats_.AddEntriesFrom(input, _repeated_stats_codec);
                break;
              }
            }
          }
        }

      }

    }
    #endregion

  }

  /// <summary>
  /// Leaderboard message holding only an ordered list of rank definitions under field 1, so an
  /// empty leaderboard takes zero bytes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class LeaderboardConfig : pb::IMessage<LeaderboardConfig> {
    private static readonly pb::MessageParser<LeaderboardConfig> _parser = new pb::MessageParser<LeaderboardConfig>(() => new LeaderboardConfig());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<LeaderboardConfig> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 5 selects the top-level message that follows CharacterClass in the reflection
      // descriptor.
      get { return global::com.solvovel.aftermath.gameconfig.model.client.transport.ClientMetaConfigReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public LeaderboardConfig() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public LeaderboardConfig(LeaderboardConfig other) : this() {
      // With a single field, copying only needs to clone the rank list.
      ranks_ = other.ranks_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public LeaderboardConfig Clone() {
      return new LeaderboardConfig(this);
    }

    /// <summary>Field number for the "ranks" field.</summary>
    public const int RanksFieldNumber = 1;
    /// <summary>
    /// Tag 10 is (1 &lt;&lt; 3) | 2: each RankConfig is a length-delimited record under field 1.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankConfig> _repeated_ranks_codec
        = pb::FieldCodec.ForMessage(10, global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankConfig.Parser);
    private readonly pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankConfig> ranks_ = new pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankConfig>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankConfig> Ranks {
      get { return ranks_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as LeaderboardConfig);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(LeaderboardConfig other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if(!ranks_.Equals(other.ranks_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= ranks_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Writes every rank as a separate tag-10 record; an empty list writes nothing.
      ranks_.WriteTo(output, _repeated_ranks_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      size += ranks_.CalculateSize(_repeated_ranks_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(LeaderboardConfig other) {
      if (other == null) {
        return;
      }
      // Appends the other leaderboard's ranks after these without removing duplicates, so merging
      // two copies of a 4-rank list gives 8 entries.
      ranks_.Add(other.ranks_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            ranks_.AddEntriesFrom(input, _repeated_ranks_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the LeaderboardConfig message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// One rank: an identifier (field 1) and a points threshold (field 2), both nested messages
      /// that may be null. Equality, hashing and merging handle each field on its own.
      /// </summary>
      public sealed class RankConfig : pb::IMessage<RankConfig> {
        private static readonly pb::MessageParser<RankConfig> _parser = new pb::MessageParser<RankConfig>(() => new RankConfig());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<RankConfig> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RankConfig() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RankConfig(RankConfig other) : this() {
          // RankId.Clone and RankPoints.Clone each build a new instance holding the same value, so
          // the copy shares no nested objects with the source.
          RankId = other.rankId_ != null ? other.RankId.Clone() : null;
          PointsBarrier = other.pointsBarrier_ != null ? other.PointsBarrier.Clone() : null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RankConfig Clone() {
          return new RankConfig(this);
        }

        /// <summary>Field number for the "rank_id" field.</summary>
        public const int RankIdFieldNumber = 1;
        /// <summary>
        /// Null when field 1 is absent; each method checks this before using it.
        /// </summary>
        private global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankId rankId_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankId RankId {
          get { return rankId_; }
          set {
            rankId_ = value;
          }
        }

        /// <summary>Field number for the "points_barrier" field.</summary>
        public const int PointsBarrierFieldNumber = 2;
        /// <summary>
        /// Null when field 2 is absent. A present RankPoints holding 0 still makes WriteTo emit tag
        /// 18 followed by length 0, the two bytes 18 and 0, so on the wire absence and zero differ.
        /// </summary>
        private global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankPoints pointsBarrier_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankPoints PointsBarrier {
          get { return pointsBarrier_; }
          set {
            pointsBarrier_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
          return Equals(other as RankConfig);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(RankConfig other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (!object.Equals(RankId, other.RankId)) return false;
          if (!object.Equals(PointsBarrier, other.PointsBarrier)) return false;
          return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
          int hash = 1;
          // XOR of the hashes of present nested fields, starting from 1; absent fields contribute
          // nothing.
          if (rankId_ != null) hash ^= RankId.GetHashCode();
          if (pointsBarrier_ != null) hash ^= PointsBarrier.GetHashCode();
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          if (rankId_ != null) {
            output.WriteRawTag(10);
            output.WriteMessage(RankId);
          }
          if (pointsBarrier_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(PointsBarrier);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
          // Example: a RankId holding a 3-character ASCII string sizes itself at 5 bytes (tag,
          // length 3, three bytes), so this field costs 1 tag byte + 1 length byte + 5 = 7.
          int size = 0;
          if (rankId_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(RankId);
          }
          if (pointsBarrier_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(PointsBarrier);
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(RankConfig other) {
          if (other == null) {
            return;
          }
          if (other.rankId_ != null) {
            if (rankId_ == null) {
              rankId_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankId();
            }
            RankId.MergeFrom(other.RankId);
          }
          if (other.pointsBarrier_ != null) {
            if (pointsBarrier_ == null) {
              pointsBarrier_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankPoints();
            }
            PointsBarrier.MergeFrom(other.PointsBarrier);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 10: {
                // A repeated tag 10 reads into the existing RankId, whose own parse then replaces
                // Value with the later string.
                if (rankId_ == null) {
                  rankId_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankId();
                }
                input.ReadMessage(rankId_);
                break;
              }
              case 18: {
                if (pointsBarrier_ == null) {
                  pointsBarrier_ = new global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Types.RankPoints();
                }
                input.ReadMessage(pointsBarrier_);
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// String identifier wrapped as a message with one field, Value.
      /// </summary>
      public sealed class RankId : pb::IMessage<RankId> {
        private static readonly pb::MessageParser<RankId> _parser = new pb::MessageParser<RankId>(() => new RankId());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<RankId> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbr::MessageDescriptor Descriptor {
          // Nested indexes 0, 1 and 2 map to RankConfig, RankId and RankPoints in that order.
          get { return global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RankId() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RankId(RankId other) : this() {
          value_ = other.value_;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RankId Clone() {
          return new RankId(this);
        }

        /// <summary>Field number for the "value" field.</summary>
        public const int ValueFieldNumber = 1;
        /// <summary>
        /// Starts empty and the setter rejects null, so Value is never null and the Length checks
        /// below cannot throw.
        /// </summary>
        private string value_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Value {
          get { return value_; }
          set {
            // CheckNotNull throws ArgumentNullException on null, which keeps Value non-null.
            value_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
          return Equals(other as RankId);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(RankId other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // String != compares ordinally, character by character.
          if (Value != other.Value) return false;
          return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
          int hash = 1;
          // The default empty value is left out of the hash, just as it is left out of the output.
          if (Value.Length != 0) hash ^= Value.GetHashCode();
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          // Empty Value writes nothing, so such a RankId takes zero bytes and parses back equal.
          if (Value.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(Value);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
          int size = 0;
          if (Value.Length != 0) {
            // One tag byte plus ComputeStringSize, which counts the length prefix and the UTF-8
            // bytes; a non-ASCII character can take several bytes.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Value);
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(RankId other) {
          if (other == null) {
            return;
          }
          if (other.Value.Length != 0) {
            Value = other.Value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 10: {
                // Tag 10 is field 1 as a length-delimited string; if it appears twice, the last
                // value wins, even an empty one.
                Value = input.ReadString();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// Integer points wrapped as a message with one field, Value, defaulting to 0.
      /// </summary>
      public sealed class RankPoints : pb::IMessage<RankPoints> {
        private static readonly pb::MessageParser<RankPoints> _parser = new pb::MessageParser<RankPoints>(() => new RankPoints());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<RankPoints> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::com.solvovel.aftermath.gameconfig.model.client.transport.LeaderboardConfig.Descriptor.NestedTypes[2]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RankPoints() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RankPoints(RankPoints other) : this() {
          value_ = other.value_;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RankPoints Clone() {
          return new RankPoints(this);
        }

        /// <summary>Field number for the "value" field.</summary>
        public const int ValueFieldNumber = 1;
        private int value_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Value {
          get { return value_; }
          set {
            value_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
          return Equals(other as RankPoints);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(RankPoints other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Value != other.Value) return false;
          return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
          int hash = 1;
          // Zero is the default and contributes nothing to the hash.
          if (Value != 0) hash ^= Value.GetHashCode();
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          // Zero is not written. Tag 8 is (1 << 3) | 0, field 1 with the varint wire type;
          // WriteInt32 encodes a negative value as a 10-byte varint.
          if (Value != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(Value);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
          int size = 0;
          if (Value != 0) {
            // Example: Value 300 needs a 2-byte varint, so the size is 1 + 2 = 3; Value 0 gives 0.
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Value);
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(RankPoints other) {
          if (other == null) {
            return;
          }
          if (other.Value != 0) {
            Value = other.Value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                input.SkipLastField();
                break;
              case 8: {
                // The last occurrence of tag 8 wins, including an explicit 0.
                Value = input.ReadInt32();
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

}

#endregion Designer generated code
