/*
 * Decides once, at construction, which of two providers to use: the local provider when the
 * condition is true, the server provider otherwise. Every Get forwards to that choice.
 */
using Aftermath.Common.Utils;

namespace Aftermath.Client.Core.Common
{
    public sealed class ConditionalProviderDecorator<T> : IProvider<T>
    {
	    private readonly IProvider<T> _currentProvider;

	    public ConditionalProviderDecorator(IProvider<T> serverProvider, IProvider<T> localProvider, bool condition)
	    {
		    // The condition is read only here, so later changes to it have no effect.
		    _currentProvider = condition ? localProvider : serverProvider;
	    }

	    public T Get()
	    {
		    return _currentProvider.Get();
	    }
    }
}
