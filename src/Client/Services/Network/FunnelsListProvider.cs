/*
 * Fetches the funnel list by querying every configured endpoint at once and taking the first
 * successful answer. Each request runs as a coroutine. The first success stops the others, parses
 * the JSON and raises OnFunnelsListLoaded with each funnel formatted through _endpointFormat.
 * OnError is raised only when the last outstanding request fails and no earlier one succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace Aftermath.Client.Services.Network
{
	
	public sealed class FunnelsListProvider : IFunnelsListProvider
	{
		public class FunnelsData
		{
			/// <summary>
			/// The JSON body is an object whose "f" array holds the funnel names.
			/// </summary>
			[JsonProperty("f")]
			public List<string> Funnels = new List<string>();
		}
		
		private readonly List<string> _endpoints;
		private readonly string _endpointFormat;
		private readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private readonly IAsyncProcessor _asyncProcessor;
		/// <summary>
		/// True from GetFunnels until a success or the final failure; repeated GetFunnels calls in
		/// that window return at once.
		/// </summary>
		private bool _isWaitingFunnels = false;
		/// <summary>
		/// Count of unfinished requests; with three endpoints where the first two fail it goes 3,
		/// 2, 1, and the third reply decides the result.
		/// </summary>
		private int _waitResults;

		public FunnelsListProvider(IAsyncProcessor asyncProcessor, List<string> endpoints, string endpointFormat)
		{
			_asyncProcessor = asyncProcessor;
			_endpoints = endpoints;
			_endpointFormat = endpointFormat;
		}

		public event Action<List<string>> OnFunnelsListLoaded;
		public event Action OnError;

		public void GetFunnels()
		{
			if (_isWaitingFunnels)
			{
				return;
			}

			_isWaitingFunnels = true;
			_waitResults = 0;
			_coroutines.Clear();
			// With an empty endpoint list no request starts and no event is raised, and the
			// waiting flag stays set.
			foreach (string endpoint in _endpoints)
			{
				_waitResults++;
				Coroutine coroutine = _asyncProcessor.StartCoroutine(RequestFunnels(endpoint));
				_coroutines.Add(coroutine);
			}
		}

		private IEnumerator RequestFunnels(string endpoint)
		{
			UnityWebRequest request = UnityWebRequest.Get(endpoint);
			yield return request.SendWebRequest();
			_waitResults--;
			if (request.isNetworkError || request.isHttpError)
			{
				// Only the last failure reports an error, and only if no earlier response
				// succeeded.
				if (_isWaitingFunnels && _waitResults == 0)
				{
					_isWaitingFunnels = false;
					OnError.SafeInvoke();
				}
			}
			else
			{
				ParseFunnelsAnswer(request.downloadHandler.text);
			}
		}

		private void ParseFunnelsAnswer(string text)
		{
			if (!_isWaitingFunnels)
			{
				return;
			}

			_isWaitingFunnels = false;
			foreach (Coroutine coroutine in _coroutines)
			{
				// Stopped coroutines never decrement _waitResults, which no longer matters once
				// waiting is over.
				_asyncProcessor.StopCoroutine(coroutine);
			}

			var funnelData = JsonConvert.DeserializeObject<FunnelsData>(text);
			var funnels = new List<string>();
			foreach (string funnel in funnelData.Funnels)
			{
				// Each name is inserted into the format; with format "{0}/meta" the name "eu"
				// becomes "eu/meta".
				funnels.Add(string.Format(_endpointFormat, funnel));
			}

			OnFunnelsListLoaded.SafeInvoke(funnels);
		}
	}
}
