/*
 * Holds meta server connection settings: an endpoint, ping and reconnection timings, and a request
 * timeout. It also holds an endpoint selection switch with its endpoint list, and two address
 * format strings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "MetaConnectionConfig", menuName = "Configs/Meta Connection Config")]
  public sealed class MetaConnectionConfig : ScriptableObject
  {
    public string _endpoint;

    public float _pingInterval;
    public float _metaReconnectionTimeoutInSeconds;
    public float _metaDelayBeforeReconnectionInSeconds;
    public float _connectionRequestTimeoutSeconds;
    [Tooltip("If this option is enabled, the client is going to connect to production servers.")]
    public bool UseEndpointSelection;

    public List<string> EndpointsList;
    /// <summary>
    /// Each format has a single {0} placeholder.
    /// </summary>
    public string DebugFunnelAddressFormat = "ws://{0}:8103/api/v1";
    public string ProductionFunnelAddressFormat = "ws://{0}/api/v1";

  }
}
