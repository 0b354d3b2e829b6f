/*
 * Builds the protobuf descriptor of game/GameServer.proto when the type is first used: a
 * FileDescriptorProto is assembled in code, serialized and passed to
 * FileDescriptor.FromGeneratedCode with the Common descriptor it depends on and one
 * GeneratedClrTypeInfo per top-level message. The message list has three parts: five messages
 * declared here, every message of GameServerSettingsReflection's descriptor copied in its order,
 * then two map messages. Messages and type infos are paired by position, so the type-info list
 * expects the copied ones to be Setting, ItemType, ItemTypeId, SlotId and BotSettings. Message and
 * Field keep each declaration short.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
namespace com.solvovel.aftermath.gameconfig.model.game.transport {

  /// <summary>
  /// Holder for the descriptor of game/GameServer.proto. The first commit holds most of its
  /// messages (GameServerConfig, LevelProgression, CharacterClass, Pistol, Barrel, MapSettings);
  /// the rest are generated from Protos/gameconfig/game/GameServerSettings.proto and
  /// GameServerMaps.proto. The message order below is the one those classes' Descriptor indexes name.
  /// </summary>
  public static class GameServerReflection {
    /// <summary>
    /// Reading this runs the static constructor first, so the value is always built.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static readonly pbr::FileDescriptor descriptor;

    static GameServerReflection() {
      // Read first so the settings descriptor is built before its messages are copied below.
      var settings = global::com.solvovel.aftermath.gameconfig.model.game.transport.GameServerSettingsReflection.Descriptor;
      // Package "game" is what the ".game.X" type names below resolve against.
      var file = new pbr::FileDescriptorProto { Name = "game/GameServer.proto", Package = "game", Syntax = "proto3" };
      // Must equal the file name inside CommonReflection.Descriptor, the only dependency passed to
      // FromGeneratedCode.
      file.Dependency.Add("Common.proto");
      file.Options = new pbr::FileOptions { CsharpNamespace = "com.solvovel.aftermath.gameconfig.model.game.transport" };
      // Numbers 2 and 3 are absent; the number, not the position, is written with each value, so
      // each must match what the sender uses.
      file.MessageType.Add(Message("GameServerConfig",
          Field("BuildVersion", 1, null, false),
          Field("Characters", 4, ".game.CharacterClass", true),
          Field("ItemTypes", 5, ".game.ItemType", true),
          Field("Settings", 6, ".game.Setting", true),
          Field("BotSettings", 7, ".game.BotSettings", false),
          Field("Pistol", 8, ".game.Pistol", false),
          Field("Barrel", 9, ".game.Barrel", false),
          Field("MapsSettings", 10, ".game.MapsSettings", false)));
      // Field names are lower case here while the type-info list names Level and Stats; each
      // property is matched to a field by position within the message, so both orders must agree.
      file.MessageType.Add(Message("LevelProgression",
          Field("level", 1, ".CharacterLevel", false),
          Field("stats", 2, ".Stat", true)));
      // Number 2 is skipped.
      file.MessageType.Add(Message("CharacterClass",
          Field("id", 1, ".CharacterClassId", false),
          Field("levels", 3, ".game.LevelProgression", true)));
      file.MessageType.Add(Message("Pistol", Field("levels", 1, ".game.LevelProgression", true)));
      file.MessageType.Add(Message("Barrel", Field("levels", 1, ".game.LevelProgression", true)));
      // Indexes 5 to 9: the messages of GameServerSettings.proto, in its order.
      foreach (var message in settings.MessageTypes) {
        // ToProto carries nested types along, which the nested type infos for
        // BotSettings.Difficulty and its Id rely on.
        file.MessageType.Add(message.ToProto());
      }
      // Placed after the copied messages so it lands at position 10, where the type-info list
      // names MapSettings.
      file.MessageType.Add(Message("MapSettings",
          Field("id", 1, ".MapId", false),
          Field("settings", 2, ".game.Setting", true)));
      // Position 11, the last entry of the type-info list.
      file.MessageType.Add(Message("MapsSettings", Field("maps", 1, ".game.MapSettings", true)));

      // FromGeneratedCode takes the serialized proto, so the built proto is turned into bytes
      // first; the outer type info has no type of its own and only carries the per-message list.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(pb::MessageExtensions.ToByteArray(file),
          new pbr::FileDescriptor[] { global::com.solvovel.aftermath.gameconfig.model.transport.CommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.GameServerConfig), global::com.solvovel.aftermath.gameconfig.model.game.transport.GameServerConfig.Parser, new[]{ "BuildVersion", "Characters", "ItemTypes", "Settings", "BotSettings", "Pistol", "Barrel", "MapsSettings" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression), global::com.solvovel.aftermath.gameconfig.model.game.transport.LevelProgression.Parser, new[]{ "Level", "Stats" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.CharacterClass), global::com.solvovel.aftermath.gameconfig.model.game.transport.CharacterClass.Parser, new[]{ "Id", "Levels" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.Pistol), global::com.solvovel.aftermath.gameconfig.model.game.transport.Pistol.Parser, new[]{ "Levels" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.Barrel), global::com.solvovel.aftermath.gameconfig.model.game.transport.Barrel.Parser, new[]{ "Levels" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.Setting), global::com.solvovel.aftermath.gameconfig.model.game.transport.Setting.Parser, new[]{ "Name", "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.ItemType), global::com.solvovel.aftermath.gameconfig.model.game.transport.ItemType.Parser, new[]{ "Id", "SlotId", "Stats" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.ItemTypeId), global::com.solvovel.aftermath.gameconfig.model.game.transport.ItemTypeId.Parser, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.SlotId), global::com.solvovel.aftermath.gameconfig.model.game.transport.SlotId.Parser, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.BotSettings), global::com.solvovel.aftermath.gameconfig.model.game.transport.BotSettings.Parser, new[]{ "GlobalSettings", "Difficulties" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.BotSettings.Types.Difficulty), global::com.solvovel.aftermath.gameconfig.model.game.transport.BotSettings.Types.Difficulty.Parser, new[]{ "Id", "Settings" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.BotSettings.Types.Difficulty.Types.Id), global::com.solvovel.aftermath.gameconfig.model.game.transport.BotSettings.Types.Difficulty.Types.Id.Parser, new[]{ "Value" }, null, null, null) }) }),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.MapSettings), global::com.solvovel.aftermath.gameconfig.model.game.transport.MapSettings.Parser, new[]{ "Id", "Settings" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.solvovel.aftermath.gameconfig.model.game.transport.MapsSettings), global::com.solvovel.aftermath.gameconfig.model.game.transport.MapsSettings.Parser, new[]{ "Maps" }, null, null, null)
          }));
    }

    /// <summary>
    /// Fields are added in the order given, the order later paired with the property names.
    /// </summary>
    private static pbr::DescriptorProto Message(string name, params pbr::FieldDescriptorProto[] fields) {
      var message = new pbr::DescriptorProto { Name = name };
      message.Field.Add(fields);
      return message;
    }

    /// <summary>A string field when typeName is null, else a field of that message type.</summary>
    private static pbr::FieldDescriptorProto Field(string name, int number, string typeName, bool repeated) {
      // Each field is a string or a message; a field that is not repeated gets the Optional label,
      // the singular label in proto3.
      var field = new pbr::FieldDescriptorProto {
        Name = name,
        Number = number,
        Label = repeated ? pbr::FieldDescriptorProto.Types.Label.Repeated : pbr::FieldDescriptorProto.Types.Label.Optional,
        Type = typeName == null ? pbr::FieldDescriptorProto.Types.Type.String : pbr::FieldDescriptorProto.Types.Type.Message,
      };
      // TypeName stays unset for strings, since a scalar field has no type name.
      if (typeName != null) {
        field.TypeName = typeName;
      }
      return field;
    }
  }
}
