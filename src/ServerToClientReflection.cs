/*
 * Builds the protobuf file descriptor of ServerToClient.proto once, from a FileDescriptorProto put
 * together in code. The static constructor runs on first access to Descriptor. It describes the
 * ServerToClient message, serializes that description, and passes the bytes to
 * FileDescriptor.FromGeneratedCode with the descriptors of its two dependencies and the CLR type
 * behind the message.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

/// <summary>
/// Holder for the descriptor of ServerToClient.proto. The first commit holds the ServerToClient
/// message itself, so this file's descriptor is built here from the schema in
/// Protos/meta/ServerToClient.proto rather than generated with it.
/// </summary>
public static class ServerToClientReflection {
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  private static readonly pbr::FileDescriptor descriptor;

  static ServerToClientReflection() {
    var message = new pbr::DescriptorProto { Name = "ServerToClient" };
    // Declared before the fields, because MessageField gives both fields OneofIndex 0, which
    // places response and notification inside this oneof.
    message.OneofDecl.Add(new pbr::OneofDescriptorProto { Name = "payload" });
    message.Field.Add(MessageField("response", 1, ".ResponseEnvelope"));
    message.Field.Add(MessageField("notification", 2, ".Notification"));
    var file = new pbr::FileDescriptorProto { Name = "ServerToClient.proto", Syntax = "proto3" };
    file.Dependency.Add("Response.proto");
    file.Dependency.Add("Notification.proto");
    file.MessageType.Add(message);
    // Dependency descriptors are passed in the order of the Dependency names, and the CLR property
    // names follow field order.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(pb::MessageExtensions.ToByteArray(file),
        new pbr::FileDescriptor[] { global::ResponseReflection.Descriptor, global::NotificationReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::ServerToClient), global::ServerToClient.Parser, new[]{ "Response", "Notification" }, new[]{ "Payload" }, null, null)
        }));
  }

  private static pbr::FieldDescriptorProto MessageField(string name, int number, string typeName) {
    return new pbr::FieldDescriptorProto {
      Name = name,
      Number = number,
      Label = pbr::FieldDescriptorProto.Types.Label.Optional,
      Type = pbr::FieldDescriptorProto.Types.Type.Message,
      TypeName = typeName,
      OneofIndex = 0,
      JsonName = name,
    };
  }
}
