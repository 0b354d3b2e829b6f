/*
 * Defines MapSettings, a message that pairs an optional MapId with a repeated list of Setting
 * messages. It implements protobuf parsing, writing, sizing, merging, cloning and equality over
 * Google.Protobuf primitives. Its Descriptor is found by position in GameServerReflection's file
 * descriptor. A null Id means the field is absent: it is skipped when writing, sizing and hashing,
 * and created on demand when merging or parsing.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.solvovel.aftermath.gameconfig.model.game.transport {

  public sealed class MapSettings : pb::IMessage<MapSettings>, pb::IDeepCloneable<MapSettings> {
    private static readonly pb::MessageParser<MapSettings> _parser = new pb::MessageParser<MapSettings>(() => new MapSettings());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<MapSettings> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 10 must match this message's position among GameServerReflection's descriptor
      // message types.
      get { return global::com.solvovel.aftermath.gameconfig.model.game.transport.GameServerReflection.Descriptor.MessageTypes[10]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MapSettings() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MapSettings(MapSettings other) : this() {
      // Id is cloned, not shared, so later changes to the copy's MapId do not reach the source.
      Id = other.id_ != null ? other.Id.Clone() : null;
      settings_ = other.settings_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MapSettings Clone() {
      return new MapSettings(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    private global::com.solvovel.aftermath.gameconfig.model.transport.MapId id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::com.solvovel.aftermath.gameconfig.model.transport.MapId Id {
      get { return id_; }
      // Accepts null, which clears the field so it is no longer serialized.
      set {
        id_ = value;
      }
    }

    /// <summary>Field number for the "settings" field.</summary>
    public const int SettingsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2: (2 &lt;&lt; 3) | 2 = 18.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.solvovel.aftermath.gameconfig.model.game.transport.Setting> _repeated_settings_codec
        = pb::FieldCodec.ForMessage(18, global::com.solvovel.aftermath.gameconfig.model.game.transport.Setting.Parser);
    private readonly pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.transport.Setting> settings_ = new pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.transport.Setting>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.transport.Setting> Settings {
      get { return settings_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as MapSettings);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(MapSettings other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null Ids as equal and a null paired with a non-null as unequal.
      if (!object.Equals(Id, other.Id)) return false;
      if(!settings_.Equals(other.settings_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // A null Id adds nothing, so an instance with no Id and no settings hashes to 1 XOR the
      // empty list's hash.
      if (id_ != null) hash ^= Id.GetHashCode();
      hash ^= settings_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (id_ != null) {
        // Tag 10 marks field 1 as length-delimited; WriteMessage then writes the length prefix and
        // the body.
        output.WriteRawTag(10);
        output.WriteMessage(Id);
      }
      settings_.WriteTo(output, _repeated_settings_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (id_ != null) {
        // The 1 counts the single tag byte; ComputeMessageSize includes the length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Id);
      }
      size += settings_.CalculateSize(_repeated_settings_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(MapSettings other) {
      if (other == null) {
        return;
      }
      // An Id present in other is merged field by field into the existing Id rather than replacing
      // it; if this instance has none, an empty MapId is created first.
      if (other.id_ != null) {
        if (id_ == null) {
          id_ = new global::com.solvovel.aftermath.gameconfig.model.transport.MapId();
        }
        Id.MergeFrom(other.Id);
      }
      // Settings are appended, so merging 2 settings into 1 leaves 3.
      settings_.Add(other.settings_);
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
            // If tag 10 appears more than once, later occurrences merge into the same MapId
            // instead of overwriting it.
            if (id_ == null) {
              id_ = new global::com.solvovel.aftermath.gameconfig.model.transport.MapId();
            }
            input.ReadMessage(id_);
            break;
          }
          case 18: {
            // Each tag-18 occurrence appends one parsed Setting in stream order.
            settings_.AddEntriesFrom(input, _repeated_settings_codec);
            break;
          }
        }
      }
    }
  }

}
#endregion Designer generated code
