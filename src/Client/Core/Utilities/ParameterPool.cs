/*
 * Pools objects in separate stacks keyed by a creation parameter. Spawn pops a resting object for
 * that key or asks the factory for a new one, and Despawn pushes the object back onto the stack of
 * the key it was spawned with. The _active map remembers that key for every object currently
 * handed out. OnSpawn and OnDespawn let subclasses react at each hand-out and return.
 */
using System;
using System.Collections.Generic;
using Zenject;

namespace Aftermath.Client.Core.Utilities
{
	public class ParameterPool<TParam, TPoolObject> where TParam : class
    {
	    private readonly IFactory<TParam, TPoolObject> _factory;
	    protected readonly Dictionary<TParam, Stack<TPoolObject>> Stacks = new Dictionary<TParam, Stack<TPoolObject>>();

	    /// <summary>
	    /// Every object that has been spawned and not yet despawned maps to its parameter; Despawn
	    /// relies on this to find the right stack.
	    /// </summary>
	    private readonly Dictionary<TPoolObject, TParam> _active = new Dictionary<TPoolObject, TParam>();
	    
	    public ParameterPool(IFactory<TParam, TPoolObject> factory, int initSize = 0, List<TParam>  paremeters = null)
	    {
		    _factory = factory;
		    if (paremeters != null)
		    {
			    for (int i = 0; i < paremeters.Count; i++)
			    {
				    var stack = new Stack<TPoolObject>();
				    // Dictionary.Add throws if the list repeats a parameter; with no list, nothing
				    // is pre-created whatever initSize is.
				    Stacks.Add(paremeters[i], stack);
				    for (int j = 0; j < initSize; j++)
				    {
					    var item = _factory.Create(paremeters[i]);
					    stack.Push(item);
				    }
			    }
		    }
	    }
	    
	    public TPoolObject Spawn(TParam parameter)
	    {
		    Stack<TPoolObject> stack;
		    if (!Stacks.TryGetValue(parameter, out stack))
		    {
			    stack = new Stack<TPoolObject>();
			    Stacks.Add(parameter, stack);
		    }
		    
		    if (stack.Count > 0)
		    {
			    var obj = stack.Pop();
			    Activate(parameter, obj);
			    return obj;
		    }

		    var instance = _factory.Create(parameter);
		    Activate(parameter, instance);
		    return instance;
	    }

	    public void Despawn(TPoolObject poolObject)
	    {
		    TParam param;
		    
		    // Objects this pool never spawned, and objects already despawned, are not in _active,
		    // so they throw here.
		    if (!_active.TryGetValue(poolObject, out param))
		    {
			    throw new ArgumentException("This pool has not generated item");
		    }

		    Stack<TPoolObject> stack;
		    if (Stacks.TryGetValue(param, out stack))
		    {
			    Deactivate(poolObject, stack);
		    }
		    else
		    {
			    stack = new Stack<TPoolObject>();
			    Stacks.Add(param, stack);
			    Deactivate(poolObject, stack);
		    }
		    
		    _active.Remove(poolObject);
	    }

	    protected virtual void OnSpawn(TPoolObject poolObject) { }

	    protected virtual void OnDespawn(TPoolObject poolObject) { }
	    
	    private void Activate(TParam parameter, TPoolObject instance)
	    {
		    _active.Add(instance, parameter);
		    OnSpawn(instance);
	    }

	    private void Deactivate(TPoolObject item, Stack<TPoolObject> stack)
	    {
		    OnDespawn(item);
		    stack.Push(item);
	    }

    }
}
