/*
 * SelectFunnel reports the chosen funnel string through an event, or raises an error.
 */
using System;

namespace Aftermath.Client.Services.Network {
    public interface IFunnelSelectionService {
        event Action<string> OnFunnelSelected;
        event Action OnError;
        void SelectFunnel();
    }
}
