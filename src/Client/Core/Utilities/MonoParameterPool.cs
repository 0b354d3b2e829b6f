/*
 * Adds GameObject activation to the parameter pool, so pooled components are switched off while
 * they rest in a stack and switched on when handed out. The constructor turns off every object the
 * base constructor has already created.
 */
using System.Collections.Generic;
using Zenject;

namespace Aftermath.Client.Core.Utilities
{
	public class MonoParameterPool<TParam, TPoolObject> : ParameterPool<TParam, TPoolObject> where TParam : class where TPoolObject : UnityEngine.Component
	{
		public MonoParameterPool(IFactory<TParam, TPoolObject> factory, int initSize = 0, List<TParam>  paremeters = null) : base(factory, initSize, paremeters)
		{
			foreach (var stack in Stacks)
			{
				foreach (var particleSystem in stack.Value)
				{
					particleSystem.gameObject.SetActive(false);
				}
			}
		}

		protected override void OnSpawn(TPoolObject poolObject)
		{
			base.OnSpawn(poolObject);
			poolObject.gameObject.SetActive(true);
		}

		protected override void OnDespawn(TPoolObject poolObject)
		{
			base.OnDespawn(poolObject);
			poolObject.gameObject.SetActive(false);
		}
	}
}
