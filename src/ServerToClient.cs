/// <summary>
/// Represents a protobuf message whose payload is a oneof holding either a ResponseEnvelope (field
/// 1) or a Notification (field 2). One object slot and a case marker store the payload, and the
/// typed accessors cast that slot only when the marker matches. WriteTo and CalculateSize emit only
/// the active case. The stream MergeFrom reads tags until end of input, merging a repeated field
/// into a payload of the same case and letting the other case replace it.
/// </summary>
public sealed class ServerToClient : Google.Protobuf.IMessage<ServerToClient>, Google.Protobuf.IMessage, System.IEquatable<ServerToClient>, Google.Protobuf.IDeepCloneable<ServerToClient> {
  public enum PayloadOneofCase {
    None = 0,
    Response = 1,
    Notification = 2,
  }
  public const int ResponseFieldNumber = 1;
  public const int NotificationFieldNumber = 2;
  private static readonly Google.Protobuf.MessageParser<ServerToClient> _parser = new Google.Protobuf.MessageParser<ServerToClient>(() => new ServerToClient());

  private object payload_;
  /// <summary>
  /// Decides which typed accessor may read payload_. ClearPayload and the null setters leave None
  /// together with a null payload_.
  /// </summary>
  private PayloadOneofCase payloadCase_ = PayloadOneofCase.None;

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ServerToClient() {
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ServerToClient(ServerToClient other) : this() {
    // Deep-copies only the active case through its Clone; a None source yields an empty message.
    switch (other.PayloadCase) {
      case PayloadOneofCase.Response:
        Response = other.Response.Clone();
        break;
      case PayloadOneofCase.Notification:
        Notification = other.Notification.Clone();
        break;
    }
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static Google.Protobuf.MessageParser<ServerToClient> Parser { get { return _parser; } }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
    get { return ServerToClientReflection.Descriptor.MessageTypes[0]; }
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
    get { return Descriptor; }
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ServerToClient Clone() {
    return new ServerToClient(this);
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ResponseEnvelope Response {
    // Returns null rather than failing when the other case or no case is set.
    get { return payloadCase_ == PayloadOneofCase.Response ? (ResponseEnvelope) payload_ : null; }
    set {
      payload_ = value;
      // Assigning overwrites whatever case was active, and assigning null clears the oneof to
      // None.
      payloadCase_ = value == null ? PayloadOneofCase.None : PayloadOneofCase.Response;
    }
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public Notification Notification {
    get { return payloadCase_ == PayloadOneofCase.Notification ? (Notification) payload_ : null; }
    set {
      payload_ = value;
      payloadCase_ = value == null ? PayloadOneofCase.None : PayloadOneofCase.Notification;
    }
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public PayloadOneofCase PayloadCase {
    get { return payloadCase_; }
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void ClearPayload() {
    payloadCase_ = PayloadOneofCase.None;
    payload_ = null;
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as ServerToClient);
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(ServerToClient other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Each accessor yields null unless its case is active, so messages with different active cases
    // fail here.
    if (!object.Equals(Response, other.Response)) return false;
    if (!object.Equals(Notification, other.Notification)) return false;
    if (PayloadCase != other.PayloadCase) return false;
    return true;
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (payloadCase_ == PayloadOneofCase.Response) hash ^= Response.GetHashCode();
    if (payloadCase_ == PayloadOneofCase.Notification) hash ^= Notification.GetHashCode();
    // XOR with the case number makes the hash depend on the active case; an empty message hashes
    // to 1 ^ 0 = 1.
    hash ^= (int) payloadCase_;
    return hash;
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(Google.Protobuf.CodedOutputStream output) {
    if (payloadCase_ == PayloadOneofCase.Response) {
      // Tag 10 is field 1 with wire type 2 (1 << 3 | 2), a length-delimited message. Tag 18 below
      // is field 2 (2 << 3 | 2).
      output.WriteRawTag(10);
      output.WriteMessage(Response);
    }
    if (payloadCase_ == PayloadOneofCase.Notification) {
      output.WriteRawTag(18);
      output.WriteMessage(Notification);
    }
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (payloadCase_ == PayloadOneofCase.Response) {
      // One byte covers tag 10 or 18, since both are below 128. ComputeMessageSize adds the length
      // prefix to the body size.
      size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Response);
    }
    if (payloadCase_ == PayloadOneofCase.Notification) {
      size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Notification);
    }
    return size;
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(ServerToClient other) {
    // A null source leaves this message unchanged.
    if (other == null) {
      return;
    }
    switch (other.PayloadCase) {
      case PayloadOneofCase.Response:
        // Merges into the payload of the same case, or into a new instance that replaces a payload
        // of the other case.
        if (Response == null) {
          Response = new ResponseEnvelope();
        }
        Response.MergeFrom(other.Response);
        break;
      case PayloadOneofCase.Notification:
        if (Notification == null) {
          Notification = new Notification();
        }
        Notification.MergeFrom(other.Notification);
        break;
    }
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(Google.Protobuf.CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at end of input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      switch (tag) {
        default:
          // Unrecognised fields are skipped and not kept.
          input.SkipLastField();
          break;
        case 10: {
          ResponseEnvelope subBuilder = new ResponseEnvelope();
          // Copies the current payload only when it is of the same case. A repeated field 1
          // therefore merges with the earlier one, while a Notification set before is dropped when
          // Response is assigned below.
          if (payloadCase_ == PayloadOneofCase.Response) {
            subBuilder.MergeFrom(Response);
          }
          input.ReadMessage(subBuilder);
          Response = subBuilder;
          break;
        }
        case 18: {
          Notification subBuilder = new Notification();
          // Same merge rule as field 1, with Response as the payload that gets replaced.
          if (payloadCase_ == PayloadOneofCase.Notification) {
            subBuilder.MergeFrom(Notification);
          }
          input.ReadMessage(subBuilder);
          Notification = subBuilder;
          break;
        }
      }
    }
  }
}
