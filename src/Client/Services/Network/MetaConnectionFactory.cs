/*
 * Creates each meta connection as a new WebsocketConnection built from the given parameters.
 */
using Zenject;

namespace Aftermath.Client.Services.Network
{
	public class MetaConnectionFactory: IFactory<MetaConnectionParameters, IMetaConnection>
	{
		public IMetaConnection Create(MetaConnectionParameters param)
		{
			var metaConnection = new WebsocketConnection(param);
			return metaConnection;
		}
	}
}
