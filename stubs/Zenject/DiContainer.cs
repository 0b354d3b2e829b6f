// Stand-in for Zenject's DiContainer: bindings, resolution up the parent chain, constructor/member
// injection, installers, factories, memory pools and the old signal declarations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    public partial class DiContainer
    {
        private const BindingFlags MemberFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly DiContainer _parent;
        private readonly List<DiContainer> _children = new List<DiContainer>();
        private readonly Dictionary<Type, List<BindInfo>> _bindings = new Dictionary<Type, List<BindInfo>>();
        private readonly List<BindInfo> _allBindings = new List<BindInfo>();
        private readonly Dictionary<object, object> _singletons = new Dictionary<object, object>();
        private readonly HashSet<object> _underConstruction = new HashSet<object>();
        private readonly Dictionary<Type, List<SignalHandler>> _signalHandlers = new Dictionary<Type, List<SignalHandler>>();

        public DiContainer()
        {
        }

        public DiContainer(DiContainer parentContainer)
        {
            _parent = parentContainer;
            if (_parent != null)
            {
                _parent._children.Add(this);
            }
        }

        public DiContainer ParentContainer
        {
            get { return _parent; }
        }

        /// <summary>Detaches this container from its parent, so the parent's signals no longer reach it.</summary>
        internal void Detach()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
        }

        // ----- binding -----

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
        {
            return new ConcreteIdBinderGeneric<TContract>(this, AddBinding(new[] {typeof(TContract)}));
        }

        public ConcreteIdBinderGeneric<object> Bind(params Type[] contractTypes)
        {
            return new ConcreteIdBinderGeneric<object>(this, AddBinding(contractTypes));
        }

        public ConcreteIdBinderGeneric<TContract> Rebind<TContract>()
        {
            Unbind<TContract>();
            return Bind<TContract>();
        }

        public ConcreteIdBinderGeneric<object> BindInterfacesTo<TConcrete>()
        {
            return BindInterfacesTo(typeof(TConcrete), false);
        }

        public ConcreteIdBinderGeneric<object> BindInterfacesAndSelfTo<TConcrete>()
        {
            return BindInterfacesTo(typeof(TConcrete), true);
        }

        private ConcreteIdBinderGeneric<object> BindInterfacesTo(Type concrete, bool andSelf)
        {
            var contracts = concrete.GetInterfaces().ToList();
            if (andSelf)
            {
                contracts.Add(concrete);
            }
            var info = AddBinding(contracts);
            info.ConcreteIsContract = false;
            info.ConcreteTypes.Add(concrete);
            return new ConcreteIdBinderGeneric<object>(this, info);
        }

        internal BindInfo AddBinding(IEnumerable<Type> contractTypes)
        {
            var info = new BindInfo();
            info.ContractTypes.AddRange(contractTypes);
            foreach (var contract in info.ContractTypes)
            {
                List<BindInfo> list;
                if (!_bindings.TryGetValue(contract, out list))
                {
                    _bindings[contract] = list = new List<BindInfo>();
                }
                list.Add(info);
            }
            _allBindings.Add(info);
            return info;
        }

        public void Unbind<TContract>()
        {
            Unbind(typeof(TContract));
        }

        /// <summary>
        /// Removes the contract's bindings under every identifier, and a binding that also serves
        /// other contracts stays registered for those. In Zenject, Unbind without an id removes
        /// only the bindings whose id is null.
        /// </summary>
        public void Unbind(Type contractType)
        {
            List<BindInfo> list;
            if (_bindings.TryGetValue(contractType, out list))
            {
                _bindings.Remove(contractType);
                foreach (var info in list)
                {
                    info.ContractTypes.Remove(contractType);
                    if (info.ContractTypes.Count == 0)
                    {
                        _allBindings.Remove(info);
                    }
                }
            }
        }

        /// <summary>True when this container or an ancestor has an unconditional binding for the type.</summary>
        public bool HasBinding<TContract>()
        {
            return HasBinding(typeof(TContract));
        }

        public bool HasBinding(Type contractType)
        {
            var context = new InjectContext(this, contractType);
            for (var container = this; container != null; container = container._parent)
            {
                if (container.Matches(context).Any())
                {
                    return true;
                }
            }
            return false;
        }

        // ----- factories, pools, signals -----

        public ConcreteIdBinderGeneric<TFactory> BindFactory<TValue, TFactory>()
        {
            // TValue is ignored here, as are the parameter types in the overloads below. The
            // factory type itself is bound AsCached and built through its own constructor, whereas
            // Zenject's BindFactory also sets up how the factory makes TValue.
            return Bind<TFactory>().AsCached();
        }

        public ConcreteIdBinderGeneric<TFactory> BindFactory<TParam1, TValue, TFactory>()
        {
            return Bind<TFactory>().AsCached();
        }

        public ConcreteIdBinderGeneric<TFactory> BindFactory<TParam1, TParam2, TValue, TFactory>()
        {
            return Bind<TFactory>().AsCached();
        }

        public MemoryPoolBinder<TItem> BindMemoryPool<TItem, TPool>() where TPool : MemoryPool<TItem>
        {
            var info = AddBinding(new[] {typeof(TPool)});
            info.Scope = BindScope.Cached;
            var binder = new MemoryPoolBinder<TItem>();
            info.Creator = (context, concrete) =>
            {
                var pool = (TPool) context.Container.InstantiateExplicit(concrete, null);
                pool.Setup(binder.CreatorFor(context.Container), binder.InitialSize);
                return pool;
            };
            return binder;
        }

        /// <summary>
        /// Binds the signal as a single instance of this container; handlers bound here or in any
        /// child container hear it.
        /// </summary>
        public SignalBinderWithId DeclareSignal<TSignal>()
        {
            var info = AddBinding(new[] {typeof(TSignal)});
            info.Scope = BindScope.Single;
            info.Creator = (context, concrete) =>
            {
                var signal = (SignalBase) context.Container.InstantiateExplicit(concrete, null);
                signal.Container = context.Container;
                return signal;
            };
            return new SignalBinderWithId();
        }

        public SignalHandlerBinder BindSignal<TSignal>()
        {
            return new SignalHandlerBinder(this, typeof(TSignal));
        }

        public SignalHandlerBinder<TParam> BindSignal<TParam, TSignal>()
        {
            return new SignalHandlerBinder<TParam>(this, typeof(TSignal));
        }

        internal void AddSignalHandler(Type signalType, SignalHandler handler)
        {
            List<SignalHandler> list;
            if (!_signalHandlers.TryGetValue(signalType, out list))
            {
                _signalHandlers[signalType] = list = new List<SignalHandler>();
            }
            list.Add(handler);
        }

        /// <summary>Handlers for the signal type bound in this container and its live children.</summary>
        internal void CollectSignalHandlers(Type signalType, List<SignalHandler> result)
        {
            List<SignalHandler> list;
            if (_signalHandlers.TryGetValue(signalType, out list))
            {
                result.AddRange(list);
            }
            foreach (var child in _children.ToList())
            {
                child.CollectSignalHandlers(signalType, result);
            }
        }

        // ----- installers -----

        public void Install<TInstaller>() where TInstaller : InstallerBase
        {
            var installer = (InstallerBase) InstantiateExplicit(typeof(TInstaller), null);
            installer.InstallBindings();
        }

        internal void InstallWithArgs(Type installerType, List<TypeValuePair> args)
        {
            var installer = (InstallerBase) InstantiateExplicit(installerType, args);
            installer.InstallBindings();
        }

        // ----- resolving -----

        public TContract Resolve<TContract>()
        {
            return (TContract) Resolve(typeof(TContract));
        }

        public object Resolve(Type contractType)
        {
            return Resolve(new InjectContext(this, contractType));
        }

        public TContract ResolveId<TContract>(object identifier)
        {
            return (TContract) Resolve(new InjectContext(this, typeof(TContract)) {Identifier = identifier});
        }

        public TContract TryResolve<TContract>() where TContract : class
        {
            return (TContract) Resolve(new InjectContext(this, typeof(TContract)) {Optional = true});
        }

        public List<TContract> ResolveAll<TContract>()
        {
            return ResolveAll(new InjectContext(this, typeof(TContract)), true).Cast<TContract>().ToList();
        }

        public IList ResolveAll(Type contractType)
        {
            var listType = typeof(List<>).MakeGenericType(contractType);
            var list = (IList) Activator.CreateInstance(listType);
            foreach (var item in ResolveAll(new InjectContext(this, contractType), true))
            {
                list.Add(item);
            }
            return list;
        }

        /// <summary>Instances of every binding of the type in this container alone (not its parents).</summary>
        internal List<object> ResolveAllLocal(Type contractType)
        {
            return ResolveAll(new InjectContext(this, contractType), false);
        }

        internal object Resolve(InjectContext context)
        {
            var contract = context.MemberType;
            // The container answers for itself without any binding, so HasBinding<DiContainer> is
            // false and ResolveAll<DiContainer> is empty here. Zenject binds each container to
            // itself when it is created, so there both of these find it.
            if (contract == typeof(DiContainer) && context.Identifier == null)
            {
                return this;
            }
            for (var container = this; container != null; container = container._parent)
            {
                var matches = container.Matches(context).ToList();
                if (matches.Count > 1)
                {
                    // A binding limited by a condition is the more specific one.
                    var conditional = matches.Where(m => m.Condition != null).ToList();
                    if (conditional.Count > 0)
                    {
                        matches = conditional;
                    }
                }
                if (matches.Count > 1)
                {
                    throw new ZenjectException(string.Format("Found multiple matches when only one was expected for type '{0}'{1}",
                        contract, context.ObjectType == null ? "" : " while building '" + context.ObjectType + "'"));
                }
                if (matches.Count == 1)
                {
                    return container.GetInstance(matches[0], context, matches[0].ConcreteTypesFor(contract).First());
                }
            }
            if (contract.IsGenericType && contract.GetGenericTypeDefinition() == typeof(List<>) && context.Identifier == null)
            {
                var elementType = contract.GetGenericArguments()[0];
                var list = (IList) Activator.CreateInstance(contract);
                foreach (var item in ResolveAll(context.With(this, elementType), true))
                {
                    list.Add(item);
                }
                return list;
            }
            if (context.Optional)
            {
                return contract.IsValueType ? Activator.CreateInstance(contract) : null;
            }
            throw new ZenjectException(string.Format("Unable to resolve type '{0}'{1}{2}", contract,
                context.Identifier == null ? "" : " with ID '" + context.Identifier + "'",
                context.ObjectType == null ? "" : " while building object with type '" + context.ObjectType + "'"));
        }

        private List<object> ResolveAll(InjectContext context, bool withParents)
        {
            var result = new List<object>();
            for (var container = this; container != null; container = withParents ? container._parent : null)
            {
                foreach (var info in container.Matches(context).ToList())
                {
                    foreach (var concrete in info.ConcreteTypesFor(context.MemberType))
                    {
                        result.Add(container.GetInstance(info, context, concrete));
                    }
                }
            }
            return result;
        }

        private IEnumerable<BindInfo> Matches(InjectContext context)
        {
            List<BindInfo> list;
            if (!_bindings.TryGetValue(context.MemberType, out list))
            {
                return Enumerable.Empty<BindInfo>();
            }
            return list.Where(info => Equals(info.Identifier, context.Identifier)
                                      && (info.Condition == null || info.Condition(context)));
        }

        private object GetInstance(BindInfo info, InjectContext requestContext, Type concrete)
        {
            var context = requestContext.With(this, requestContext.MemberType);
            if (info.Uncached)
            {
                return Select(info, info.Creator(context, concrete), requestContext.MemberType, concrete);
            }
            object raw;
            switch (info.Scope)
            {
                case BindScope.Single:
                {
                    var key = info.SingleKey != null ? info.SingleKey(concrete) : info;
                    if (!_singletons.TryGetValue(key, out raw))
                    {
                        raw = Construct(key, () => Create(info, context, concrete));
                        _singletons[key] = raw;
                    }
                    break;
                }
                case BindScope.Cached:
                    if (!info.Cached.TryGetValue(concrete, out raw))
                    {
                        raw = Construct(info, () => Create(info, context, concrete));
                        info.Cached[concrete] = raw;
                    }
                    break;
                default:
                    raw = Create(info, context, concrete);
                    break;
            }
            return Select(info, raw, requestContext.MemberType, concrete);
        }

        private static object Select(BindInfo info, object raw, Type contract, Type concrete)
        {
            return info.Select != null ? info.Select(raw, info.ConcreteIsContract ? contract : concrete) : raw;
        }

        private object Construct(object key, Func<object> create)
        {
            if (!_underConstruction.Add(key))
            {
                throw new ZenjectException("Circular dependency detected while creating " + key);
            }
            try
            {
                return create();
            }
            finally
            {
                _underConstruction.Remove(key);
            }
        }

        private object Create(BindInfo info, InjectContext context, Type concrete)
        {
            if (info.Creator != null)
            {
                return info.Creator(context, concrete);
            }
            return InstantiateExplicit(concrete, null);
        }

        internal object GetOrCreateSingle(Type concrete)
        {
            object instance;
            if (!_singletons.TryGetValue(concrete, out instance))
            {
                instance = Construct(concrete, () => InstantiateExplicit(concrete, null));
                _singletons[concrete] = instance;
            }
            return instance;
        }

        // ----- instantiating and injecting -----

        public T Instantiate<T>(params object[] extraArgs)
        {
            return (T) Instantiate(typeof(T), extraArgs);
        }

        public object Instantiate(Type concreteType, params object[] extraArgs)
        {
            return InstantiateExplicit(concreteType, TypeValuePair.FromObjects(extraArgs));
        }

        internal object InstantiateExplicit(Type concreteType, List<TypeValuePair> extraArgs)
        {
            if (concreteType.IsAbstract || concreteType.IsInterface)
            {
                throw new ZenjectException("Cannot instantiate abstract type '" + concreteType + "'");
            }
            var args = extraArgs == null ? new List<TypeValuePair>() : new List<TypeValuePair>(extraArgs);
            object instance = null;
            InstantiateUnityObject(concreteType, args, ref instance);
            if (instance != null)
            {
                return instance;
            }
            var constructor = PickConstructor(concreteType);
            if (constructor == null)
            {
                instance = Activator.CreateInstance(concreteType, true);
            }
            else
            {
                var values = constructor.GetParameters().Select(p => ResolveParameter(p, concreteType, args)).ToArray();
                try
                {
                    instance = constructor.Invoke(values);
                }
                catch (TargetInvocationException e)
                {
                    throw new ZenjectException("Error while constructing '" + concreteType + "': " + e.InnerException.Message, e.InnerException);
                }
            }
            InjectMembers(instance, concreteType, args);
            // Extra arguments that no constructor parameter or [Inject] member consumed are
            // dropped silently here, while Zenject throws when passed arguments go unused.
            return instance;
        }

        /// <summary>Engine objects (components, scriptable objects) are made by the engine side (Unity/).</summary>
        partial void InstantiateUnityObject(Type concreteType, List<TypeValuePair> args, ref object instance);

        public void Inject(object injectable, params object[] extraArgs)
        {
            InjectMembers(injectable, injectable.GetType(), TypeValuePair.FromObjects(extraArgs));
        }

        private static ConstructorInfo PickConstructor(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var marked = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false));
            if (marked != null)
            {
                return marked;
            }
            var candidates = constructors.Where(c => c.IsPublic).ToArray();
            if (candidates.Length == 0)
            {
                candidates = constructors;
            }
            return candidates.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
        }

        private object ResolveParameter(ParameterInfo parameter, Type objectType, List<TypeValuePair> args)
        {
            var attribute = parameter.GetCustomAttribute<InjectAttribute>();
            return ResolveMember(parameter.ParameterType, attribute, objectType, args,
                parameter.HasDefaultValue, parameter.HasDefaultValue ? parameter.DefaultValue : null);
        }

        private object ResolveMember(Type memberType, InjectAttribute attribute, Type objectType,
            List<TypeValuePair> args, bool hasDefault, object defaultValue)
        {
            var identifier = attribute == null ? null : attribute.Id;
            if (identifier == null)
            {
                var index = args.FindIndex(a => memberType.IsAssignableFrom(a.Type));
                if (index >= 0)
                {
                    var value = args[index].Value;
                    args.RemoveAt(index);
                    return value;
                }
            }
            var context = new InjectContext(this, memberType)
            {
                ObjectType = objectType,
                Identifier = identifier,
                Optional = hasDefault || (attribute != null && attribute.Optional)
            };
            var result = Resolve(context);
            if (hasDefault && result == null)
            {
                return defaultValue;
            }
            return result;
        }

        private void InjectMembers(object instance, Type type, List<TypeValuePair> args)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (var t in chain)
            {
                foreach (var field in t.GetFields(MemberFlags))
                {
                    var attribute = field.GetCustomAttribute<InjectAttribute>();
                    if (attribute != null)
                    {
                        field.SetValue(instance, ResolveMember(field.FieldType, attribute, type, args, false, null));
                    }
                }
                foreach (var property in t.GetProperties(MemberFlags))
                {
                    var attribute = property.GetCustomAttribute<InjectAttribute>();
                    if (attribute != null)
                    {
                        property.SetValue(instance, ResolveMember(property.PropertyType, attribute, type, args, false, null));
                    }
                }
            }
            foreach (var t in chain)
            {
                foreach (var method in t.GetMethods(MemberFlags))
                {
                    if (method.IsDefined(typeof(InjectAttribute), false))
                    {
                        var values = method.GetParameters().Select(p => ResolveParameter(p, type, args)).ToArray();
                        try
                        {
                            method.Invoke(instance, values);
                        }
                        catch (TargetInvocationException e)
                        {
                            throw new ZenjectException("Error in inject method of '" + type + "': " + e.InnerException.Message, e.InnerException);
                        }
                    }
                }
            }
        }

        // ----- context support -----

        /// <summary>Resolves every binding marked NonLazy in this container.</summary>
        internal void ResolveNonLazy()
        {
            foreach (var info in _allBindings.Where(b => b.NonLazy).ToList())
            {
                var contract = info.ContractTypes.FirstOrDefault();
                if (contract != null)
                {
                    foreach (var concrete in info.ConcreteTypesFor(contract))
                    {
                        GetInstance(info, new InjectContext(this, contract) {Identifier = info.Identifier}, concrete);
                    }
                }
            }
        }
    }
}
