/*
 * Defines the wire schema for a debug configuration that carries a list of item prototypes, plus
 * the message class for its top level. GameServerDebugReflection decodes an embedded descriptor
 * once and links it to CommonReflection's descriptor. It then registers CLR types for
 * GameServerDebugConfig and for ItemPrototype with its nested Visuals, Name, View and Component
 * messages. It also registers the ItemIcon, ItemViewComponentId, ItemViewComponentModel and
 * ItemNamePart messages. GameServerDebugConfig takes its Descriptor from that registry and does
 * its parsing, writing, sizing, merging and comparison through Google.Protobuf, using one repeated
 * ItemPrototype field with tag 10.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.solvovel.aftermath.gameconfig.model.game.debug.transport {

  /// <summary>Holder for reflection information generated from debug/GameServerDebug.proto</summary>
  public static class GameServerDebugReflection {

    #region Descriptor
    /// <summary>File descriptor for debug/GameServerDebug.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Any access here runs the static constructor first, so callers never see the field before
      // it is built.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and not changed after that.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per AppDomain before the first use of this class; an exception thrown here makes
    /// every later access fail with a type initialization error.
    /// </summary>
    static GameServerDebugReflection() {
      // The descriptor bytes are stored as Base64 text split across string literals and joined
      // before decoding; a malformed string throws at this point.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChtkZWJ1Zy9HYW1lU2VydmVyRGVidWcucHJvdG8SBWRlYnVnGgxDb21tb24u",
            "cHJvdG8iRQoVR2FtZVNlcnZlckRlYnVnQ29uZmlnEiwKDml0ZW1Qcm90b3R5",
            "cGVzGAEgAygLMhQuZGVidWcuSXRlbVByb3RvdHlwZSKPBAoNSXRlbVByb3Rv",
            "dHlwZRIKCgJpZBgBIAEoCRIQCghpdGVtVHlwZRgDIAEoCRItCgd2aXN1YWxz",
            "GAIgASgLMhwuZGVidWcuSXRlbVByb3RvdHlwZS5WaXN1YWxzEhYKDmNoYXJh",
            "Y3RlckNsYXNzGAQgASgJEhQKBXN0YXRzGAUgAygLMgUuU3RhdBIOCgZyYXJp",
            "dHkYBiABKAkSDQoFbGV2ZWwYByABKAUa4wIKB1Zpc3VhbHMSLwoEbmFtZRgB",
            "IAEoCzIhLmRlYnVnLkl0ZW1Qcm90b3R5cGUuVmlzdWFscy5OYW1lEh0KBGlj",
            "b24YAiABKAsyDy5kZWJ1Zy5JdGVtSWNvbhIvCgR2aWV3GAMgASgLMiEuZGVi",
            "dWcuSXRlbVByb3RvdHlwZS5WaXN1YWxzLlZpZXcaKgoETmFtZRIiCgVwYXJ0",
            "cxgBIAMoCzITLmRlYnVnLkl0ZW1OYW1lUGFydBqqAQoEVmlldxI/Cgpjb21w",
            "b25lbnRzGAEgAygLMisuZGVidWcuSXRlbVByb3RvdHlwZS5WaXN1YWxzLlZp",
            "ZXcuQ29tcG9uZW50GmEKCUNvbXBvbmVudBImCgJpZBgBIAEoCzIaLmRlYnVn",
            "Lkl0ZW1WaWV3Q29tcG9uZW50SWQSLAoFbW9kZWwYAiABKAsyHS5kZWJ1Zy5J",
            "dGVtVmlld0NvbXBvbmVudE1vZGVsIhYKCEl0ZW1JY29uEgoKAmlkGAEgASgJ",
            "IiQKE0l0ZW1WaWV3Q29tcG9uZW50SWQSDQoFdmFsdWUYASABKAkiJAoWSXRl",
            "bVZpZXdDb21wb25lbnRNb2RlbBIKCgJpZBgBIAEoCSIeCgxJdGVtTmFtZVBh",
            "cnQSDgoGdGV4dElkGAEgASgJQocBCjZjb20ucGl4b25pYy5hZnRlcm1hdGgu",
            "Z2FtZWNvbmZpZy5tb2RlbC5kZWJ1Zy50cmFuc3BvcnRCD0dhbWVTZXJ2ZXJE",
            "ZWJ1Z6oCO2NvbS5waXhvbmljLmFmdGVybWF0aC5nYW1lY29uZmlnLm1vZGVs",
            "LmdhbWUuZGVidWcudHJhbnNwb3J0YgZwcm90bzM="));
      // The dependency array must hold every descriptor the embedded schema imports, and the type
      // info list must follow the order of messages in that schema, because MessageTypes[n]
      // lookups in each message class depend on that order.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::com.solvovel.aftermath.gameconfig.model.transport.CommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.GameServerDebugConfig), global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.GameServerDebugConfig.Parser, new[]{ "ItemPrototypes" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype), global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype.Parser, new[]{ "Id", "ItemType", "Visuals", "CharacterClass", "Stats", "Rarity", "Level" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype.Types.Visuals), global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype.Types.Visuals.Parser, new[]{ "Name", "Icon", "View" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype.Types.Visuals.Types.Name), global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype.Types.Visuals.Types.Name.Parser, new[]{ "Parts" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype.Types.Visuals.Types.View), global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype.Types.Visuals.Types.View.Parser, new[]{ "Components" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype.Types.Visuals.Types.View.Types.Component), global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype.Types.Visuals.Types.View.Types.Component.Parser, new[]{ "Id", "Model" }, null, null, null)}) })}),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemIcon), global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemIcon.Parser, new[]{ "Id" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemViewComponentId), global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemViewComponentId.Parser, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemViewComponentModel), global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemViewComponentModel.Parser, new[]{ "Id" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemNamePart), global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemNamePart.Parser, new[]{ "TextId" }, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// An instance whose list is empty has a CalculateSize of 0 and writes no bytes.
  /// </summary>
  public sealed class GameServerDebugConfig : pb::IMessage<GameServerDebugConfig>, pb::IDeepCloneable<GameServerDebugConfig> {
    /// <summary>
    /// The factory makes a new, empty instance for every parse, so parsed messages never share
    /// state.
    /// </summary>
    private static readonly pb::MessageParser<GameServerDebugConfig> _parser = new pb::MessageParser<GameServerDebugConfig>(() => new GameServerDebugConfig());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<GameServerDebugConfig> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is the first message in this file's descriptor, which matches the first entry
      // registered in the static constructor.
      get { return global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.GameServerDebugReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public GameServerDebugConfig() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public GameServerDebugConfig(GameServerDebugConfig other) : this() {
      // RepeatedField.Clone deep-clones IDeepCloneable elements, so the copy shares no
      // ItemPrototype objects with the source.
      itemPrototypes_ = other.itemPrototypes_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public GameServerDebugConfig Clone() {
      return new GameServerDebugConfig(this);
    }

    /// <summary>Field number for the "itemPrototypes" field.</summary>
    public const int ItemPrototypesFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field number 1 shifted left by three bits, OR'd with wire type 2
    /// (length-delimited): (1 &lt;&lt; 3) | 2 = 10.
    /// </summary>
    private static readonly pb::FieldCodec<global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype> _repeated_itemPrototypes_codec
        = pb::FieldCodec.ForMessage(10, global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype.Parser);
    /// <summary>
    /// Readonly and never null; the property has no setter, so callers change the list in place.
    /// </summary>
    private readonly pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype> itemPrototypes_ = new pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::com.solvovel.aftermath.gameconfig.model.game.debug.transport.ItemPrototype> ItemPrototypes {
      get { return itemPrototypes_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as GameServerDebugConfig);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(GameServerDebugConfig other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField equality compares count and then each element in order, so the same
      // prototypes in a different order are not equal.
      if(!itemPrototypes_.Equals(other.itemPrototypes_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the list's hash, so equal lists give equal hashes, as Equals
      // requires.
      int hash = 1;
      hash ^= itemPrototypes_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces JSON for diagnostics.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Writes each prototype as tag 10, a length prefix and its bytes, in list order; an empty
      // list writes nothing.
      itemPrototypes_.WriteTo(output, _repeated_itemPrototypes_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      // Each element costs one tag byte, plus the varint length, plus its own size.
      size += itemPrototypes_.CalculateSize(_repeated_itemPrototypes_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(GameServerDebugConfig other) {
      // Merging from null does nothing.
      if (other == null) {
        return;
      }
      // Repeated fields are appended, not replaced: merging a config with 2 prototypes into one
      // with 3 leaves 5.
      itemPrototypes_.Add(other.itemPrototypes_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags are skipped, so fields this class does not know are dropped without
            // error.
            input.SkipLastField();
            break;
          case 10: {
            // Each tag-10 occurrence appends one parsed prototype, so occurrences spread across
            // the stream build up in order.
            itemPrototypes_.AddEntriesFrom(input, _repeated_itemPrototypes_codec);
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
