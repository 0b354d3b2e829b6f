namespace Aftermath.Client.Services.Network {
    /// <summary>
    /// The meta server's request/response channel: a ClientToServer goes out and its matching
    /// ServerToClient comes back through the callback.
    /// </summary>
    public interface IProtoRestService : IRestService<ClientToServer, ServerToClient> {
    }
}
