// Stand-in for Zenject's binding record: contracts, concrete types, id, scope, condition and how
// the instance is made.
using System;
using System.Collections.Generic;

namespace Zenject
{
    internal sealed class BindInfo
    {
        public readonly List<Type> ContractTypes = new List<Type>();
        public readonly List<Type> ConcreteTypes = new List<Type>();
        public bool ConcreteIsContract = true;
        public object Identifier;
        public BindScope Scope;
        public Func<InjectContext, bool> Condition;
        public bool NonLazy;

        /// <summary>
        /// Makes the raw instance for the given concrete type. Null means "new concrete type,
        /// injected".
        /// </summary>
        public Func<InjectContext, Type, object> Creator;

        /// <summary>
        /// Key under which AsSingle shares the raw instance across bindings of the container; null
        /// means the binding itself is the key.
        /// </summary>
        public Func<Type, object> SingleKey;

        /// <summary>Picks the returned object out of the raw instance (e.g. a component).</summary>
        public Func<object, Type, object> Select;

        /// <summary>Whether the raw instance is returned as is, uncached (FromInstance, FromResolve).</summary>
        public bool Uncached;

        public readonly Dictionary<Type, object> Cached = new Dictionary<Type, object>();

        public IEnumerable<Type> ConcreteTypesFor(Type contract)
        {
            if (ConcreteIsContract || ConcreteTypes.Count == 0)
            {
                return new[] {contract};
            }
            return ConcreteTypes;
        }
    }
}
