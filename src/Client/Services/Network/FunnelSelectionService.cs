/*
 * Picks the funnel endpoint with the lowest measured ping. SelectFunnel asks the list provider for
 * funnels. A load error is passed on as OnError. A loaded list starts one MetaPingResolver per
 * funnel and a coroutine that polls them until every one is complete, then raises OnFunnelSelected
 * with the fastest endpoint. Both provider handlers are removed on either outcome, so each
 * SelectFunnel call reacts to a single provider result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using UnityEngine;

namespace Aftermath.Client.Services.Network
{
	public class FunnelSelectionService : IFunnelSelectionService, IDisposable
	{
		private readonly MetaPingResolver.Factory _pingResolveFactoy;
		private readonly IAsyncProcessor _asyncProcessor;
		/// <summary>
		/// Resolvers of the current selection, filled when the list loads and cleared once a funnel
		/// is chosen or on Dispose.
		/// </summary>
		private readonly List<MetaPingResolver> _metaPingResolvers = new List<MetaPingResolver>();
		private readonly IFunnelsListProvider _funnelsListProvider;

		public FunnelSelectionService(MetaPingResolver.Factory pingResolveFactoy, IAsyncProcessor asyncProcessor,
			IFunnelsListProvider funnelsListProvider)
		{
			_pingResolveFactoy = pingResolveFactoy;
			_asyncProcessor = asyncProcessor;
			_funnelsListProvider = funnelsListProvider;
		}

		public event Action<string> OnFunnelSelected;
		public event Action OnError;

		public void SelectFunnel()
		{
			_funnelsListProvider.OnFunnelsListLoaded += OnFunnelListLoaded;
			_funnelsListProvider.OnError += OnFunnelsLoadError;
			_funnelsListProvider.GetFunnels();
		}

		private void OnFunnelsLoadError()
		{
			_funnelsListProvider.OnFunnelsListLoaded -= OnFunnelListLoaded;
			_funnelsListProvider.OnError -= OnFunnelsLoadError;
			OnError.SafeInvoke();
		}

		private void OnFunnelListLoaded(List<string> funnels)
		{
			_funnelsListProvider.OnFunnelsListLoaded -= OnFunnelListLoaded;
			_funnelsListProvider.OnError -= OnFunnelsLoadError;
			foreach (string funnel in funnels)
			{
				MetaPingResolver resolver = _pingResolveFactoy.Create();
				_metaPingResolvers.Add(resolver);
				resolver.ResolvePing(funnel);
			}

			// Resolvers run on their own coroutines, so completion is found by polling their
			// IsComplete flags.
			_asyncProcessor.StartCoroutine(WaitResolvers());
		}

		private IEnumerator WaitResolvers()
		{
			bool isAllCompleted = false;
			while (!isAllCompleted)
			{
				// The wait comes before the first check, so even an instantly complete set is
				// reported after at least 0.1 s.
				yield return new WaitForSeconds(0.1f);
				isAllCompleted = true;
				for (int i = 0; i < _metaPingResolvers.Count; i++)
				{
					// Stays true only if every resolver is complete; one pending resolver keeps
					// the loop running.
					isAllCompleted &= _metaPingResolvers[i].IsComplete;
				}
			}

			// A failed resolver has AveragePing float.MaxValue, so any reachable funnel wins over
			// it. An empty funnel list reports an error instead of a funnel.
			if (_metaPingResolvers.Count == 0)
			{
				OnError.SafeInvoke();
				yield break;
			}

			// Strict less-than keeps the earliest of equal pings; for pings 40, 25, 25 the second
			// funnel is chosen.
			MetaPingResolver minResolver = _metaPingResolvers[0];
			for (int i = 1; i < _metaPingResolvers.Count; i++)
			{
				if (_metaPingResolvers[i].AveragePing < minResolver.AveragePing)
				{
					minResolver = _metaPingResolvers[i];
				}
			}

			// Cleared before the event, so a Dispose afterwards has no finished resolvers to stop.
			_metaPingResolvers.Clear();
			OnFunnelSelected.SafeInvoke(minResolver.FunnelEndpoint);
		}

		public void Dispose()
		{
			// Dispose on a resolver only asks its coroutine to stop early; a stopped resolver
			// finishes as unreachable unless it already collected all its pings.
			foreach (MetaPingResolver di in _metaPingResolvers)
			{
				di.Dispose();
			}

			_metaPingResolvers.Clear();
		}
	}
}
