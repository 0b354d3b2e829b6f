// Stand-in for Zenject's old Factory<...> classes: Create builds a new injected TValue in the
// container the factory was bound in, its arguments filling constructor parameters by type.
using System.Collections.Generic;

namespace Zenject
{
    public abstract class FactoryBase
    {
        [Inject]
        internal DiContainer Container;

        internal TValue Make<TValue>(List<TypeValuePair> args)
        {
            return (TValue) Container.InstantiateExplicit(typeof(TValue), args);
        }
    }

    public class Factory<TValue> : FactoryBase, IFactory<TValue>
    {
        public virtual TValue Create()
        {
            return Make<TValue>(null);
        }
    }

    public class Factory<TParam1, TValue> : FactoryBase, IFactory<TParam1, TValue>
    {
        public virtual TValue Create(TParam1 param1)
        {
            return Make<TValue>(new List<TypeValuePair> {new TypeValuePair(typeof(TParam1), param1)});
        }
    }

    public class Factory<TParam1, TParam2, TValue> : FactoryBase, IFactory<TParam1, TParam2, TValue>
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2)
        {
            return Make<TValue>(new List<TypeValuePair>
            {
                new TypeValuePair(typeof(TParam1), param1),
                new TypeValuePair(typeof(TParam2), param2)
            });
        }
    }
}
