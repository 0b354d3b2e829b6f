/*
 * Supplies a funnel list holding only the endpoint given at construction, raised synchronously
 * from GetFunnels; OnError is never raised here.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;

namespace Aftermath.Client.Services.Network
{
	public sealed class DevelopFunnelsListProvider : IFunnelsListProvider
	{
		private readonly string _endpoint;


		public DevelopFunnelsListProvider(string endpoint)
		{
			_endpoint = endpoint;
		}

		public event Action<List<string>> OnFunnelsListLoaded;
		public event Action OnError;

		public void GetFunnels()
		{
			OnFunnelsListLoaded.SafeInvoke(new List<string>
			{
				_endpoint
			});
		}
	}
}
