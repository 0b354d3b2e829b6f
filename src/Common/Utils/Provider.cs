/*
 * Wraps one fixed value behind IProvider<T>. Instances come only from Default, which holds
 * default(T), or from From(value), and Get always returns the stored value.
 */
namespace Aftermath.Common.Utils
{
    internal sealed class Provider<T> : IProvider<T>
    {
        private readonly T _value;

        private Provider() : this(default(T))
        {
        }
	
        private Provider(T value)
        {
            _value = value;
        }

        /// <summary>
        /// A new instance is built on every access.
        /// </summary>
        public static IProvider<T> Default
        {
            get { return new Provider<T>(); }
        }

        public static IProvider<T> From(T value)
        {
            return new Provider<T>(value);
        }
	
        T IProvider<T>.Get()
        {
            return _value;
        }
    }
}
