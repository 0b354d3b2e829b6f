// Stand-in for Zenject's fluent binder chain (To/From*/As*/When*/WithId/NonLazy). One class serves
// the whole chain; each call refines the binding it was made for.
using System;
using System.Linq;

namespace Zenject
{
    public partial class ConcreteIdBinderGeneric<TContract>
    {
        private readonly DiContainer _container;
        internal readonly BindInfo Info;

        internal ConcreteIdBinderGeneric(DiContainer container, BindInfo info)
        {
            _container = container;
            Info = info;
        }

        public ConcreteIdBinderGeneric<TContract> WithId(object identifier)
        {
            Info.Identifier = identifier;
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> ToSelf()
        {
            Info.ConcreteIsContract = true;
            Info.ConcreteTypes.Clear();
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> To<TConcrete>() where TConcrete : TContract
        {
            return To(typeof(TConcrete));
        }

        public ConcreteIdBinderGeneric<TContract> To(params Type[] concreteTypes)
        {
            Info.ConcreteIsContract = false;
            Info.ConcreteTypes.Clear();
            Info.ConcreteTypes.AddRange(concreteTypes);
            return this;
        }

        /// <summary>Instances are made with their constructors and injected (the default).</summary>
        public ConcreteIdBinderGeneric<TContract> FromNew()
        {
            Info.Creator = null;
            Info.SingleKey = null;
            Info.Select = null;
            Info.Uncached = false;
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> FromInstance(TContract instance)
        {
            Info.Creator = (context, concrete) => instance;
            Info.Uncached = true;
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> FromMethod(Func<InjectContext, TContract> method)
        {
            Info.Creator = (context, concrete) => method(context);
            Info.SingleKey = null;
            return this;
        }

        /// <summary>Each contract is answered by resolving the concrete type (or the contract) again.</summary>
        public ConcreteIdBinderGeneric<TContract> FromResolve()
        {
            Info.Creator = (context, concrete) =>
                context.Container.Resolve(new InjectContext(context.Container, concrete) {ObjectType = context.ObjectType});
            Info.Uncached = true;
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> AsSingle()
        {
            Info.Scope = BindScope.Single;
            if (Info.SingleKey == null && Info.Creator == null)
            {
                // One instance per concrete type across every binding of the container.
                Info.SingleKey = concrete => concrete;
            }
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> AsCached()
        {
            Info.Scope = BindScope.Cached;
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> AsTransient()
        {
            Info.Scope = BindScope.Transient;
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> NonLazy()
        {
            Info.NonLazy = true;
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> WhenInjectedInto<T>()
        {
            return WhenInjectedInto(typeof(T));
        }

        public ConcreteIdBinderGeneric<TContract> WhenInjectedInto(params Type[] targets)
        {
            Info.Condition = context => context.ObjectType != null && targets.Any(t => t.IsAssignableFrom(context.ObjectType));
            return this;
        }
    }
}
