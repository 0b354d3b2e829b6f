/*
 * Generic request contract: send a TRequest and receive a TResponse through a callback.
 */
using System;

namespace Aftermath.Client.Services.Network {
    public interface IRestService<TRequest, TResponse> {
        void Request(TRequest requestMessage, Action<TResponse> responseCallback);
    }
}
