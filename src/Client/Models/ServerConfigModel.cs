/*
 * Holds the client meta config received from the server.
 */
using com.solvovel.aftermath.gameconfig.model.client.transport;

namespace Aftermath.Client.Models
{
    public class ServerConfigModel
    {
        public ClientMetaConfig ClientMetaConfig { get; set; }
    }
}
