// Stand-in for Zenject's InjectContext: what is being resolved, for whom, and in which container.
using System;

namespace Zenject
{
    public class InjectContext
    {
        public InjectContext(DiContainer container, Type memberType)
        {
            Container = container;
            MemberType = memberType;
        }

        /// <summary>The container that resolves (and owns the binding being used).</summary>
        public DiContainer Container { get; internal set; }

        /// <summary>The requested contract type.</summary>
        public Type MemberType { get; internal set; }

        /// <summary>The type of the object being built, null for a direct Resolve.</summary>
        public Type ObjectType { get; internal set; }

        public object Identifier { get; internal set; }

        public bool Optional { get; internal set; }

        internal InjectContext With(DiContainer container, Type memberType)
        {
            return new InjectContext(container, memberType)
            {
                ObjectType = ObjectType,
                Identifier = Identifier,
                Optional = Optional
            };
        }
    }
}
