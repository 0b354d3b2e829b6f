/*
 * Returns the MetaConnectionParameters given at construction on every Get call; MetaPingResolver
 * sets Endpoint on the value it gets from here.
 */
using Aftermath.Common.Utils;

namespace Aftermath.Client.Services.Network
{
	public class MetaConnectionParametersProvider : IProvider<MetaConnectionParameters>
	{
		private readonly MetaConnectionParameters _metaConnectionParameters;

		public MetaConnectionParametersProvider(MetaConnectionParameters metaConnectionParameters)
		{
			_metaConnectionParameters = metaConnectionParameters;
		}

		public MetaConnectionParameters Get()
		{
			return _metaConnectionParameters;
		}
	}
}
