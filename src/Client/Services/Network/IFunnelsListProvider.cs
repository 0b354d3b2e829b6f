/*
 * GetFunnels answers through events, with either the loaded list of funnel strings or an error.
 */
using System;
using System.Collections.Generic;

namespace Aftermath.Client.Services.Network {
    public interface IFunnelsListProvider {
        event Action<List<string>> OnFunnelsListLoaded;
        event Action OnError;
        void GetFunnels();
    }
}
