/*
 * Meta connection settings: the endpoint plus a ping interval and a timeout as floats.
 */
namespace Aftermath.Client.Services.Network {
    public struct MetaConnectionParameters {
        public string Endpoint;
        public float PingInterval;
        public float Timeout;
    }
}
