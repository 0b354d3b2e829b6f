// Stand-in for the Lunar console's LunarConsolePluginInternal.CAction: a named console action
// that runs its delegate.
using System;

namespace LunarConsolePluginInternal
{
    public class CAction
    {
        /// <summary>
        /// Shared by all actions, and the pre-increment makes the first Id 1.
        /// </summary>
        private static int s_nextId;

        /// <summary>
        /// Both checks come before the counter is touched, so a failed construction consumes no Id.
        /// </summary>
        public CAction(string name, Delegate actionDelegate)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Action name is empty", "name");
            }
            if (actionDelegate == null)
            {
                throw new ArgumentNullException("actionDelegate");
            }

            Id = ++s_nextId;
            Name = name;
            ActionDelegate = actionDelegate;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public Delegate ActionDelegate { get; set; }

        /// <summary>
        /// Runs the delegate; a delegate with parameters gets their default values.
        /// </summary>
        public bool Execute()
        {
            var parameters = ActionDelegate.Method.GetParameters();
            var args = new object[parameters.Length];
            for (var i = 0; i < parameters.Length; i++)
            {
                var type = parameters[i].ParameterType;
                // Value types get their zero value (0 for int, false for bool), and reference
                // types get null.
                args[i] = type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            // An exception from the delegate reaches the caller wrapped in
            // TargetInvocationException, so true is returned only after a normal return.
            ActionDelegate.DynamicInvoke(args);
            return true;
        }

        public override string ToString()
        {
            // For example "3: Reset (Void Reset())", since a MethodInfo prints its return type and
            // signature.
            return string.Format("{0}: {1} ({2})", Id, Name, ActionDelegate.Method);
        }
    }
}
