/*
 * Holds console actions and variables in two lists and reports changes to an optional
 * ICRegistryDelegate. Actions are unique by name, and every action removal, including Destroy,
 * goes through RemoveActions, which sends one unregister notice per removed action. Lookups that
 * match nothing yield null.
 */
namespace LunarConsolePluginInternal
{
    public interface ICRegistryDelegate {
        void OnActionRegistered ( CRegistry registry, CAction action );
        void OnActionUnregistered ( CRegistry registry, CAction action );
        void OnVariableRegistered ( CRegistry registry, LunarConsolePlugin.CVar cvar );
        void OnVariableUpdated ( CRegistry registry, LunarConsolePlugin.CVar cvar );
    }

    internal delegate bool CActionFilter( CAction action );
}

namespace LunarConsolePluginInternal
{
    using System;
    using System.Collections.Generic;
    using LunarConsolePlugin;

    /// <summary>
    /// Stand-in for the Lunar console's CRegistry: the console's list of actions and variables.
    /// Each registration and removal is reported to registryDelegate.
    /// </summary>
    public class CRegistry
    {
        private readonly List<CAction> m_actions = new List<CAction>();
        private readonly List<CVar> m_variables = new List<CVar>();

        /// <summary>
        /// Optional; every notification is skipped while it is null.
        /// </summary>
        public ICRegistryDelegate registryDelegate { get; set; }

        /// <summary>
        /// A second action of the same name replaces the first one's delegate and keeps its id.
        /// </summary>
        public CAction RegisterAction(string name, Delegate actionDelegate)
        {
            if (actionDelegate == null)
            {
                throw new ArgumentNullException("actionDelegate");
            }

            var action = FindAction(name);
            if (action != null)
            {
                // Updating the stored object leaves its place in m_actions unchanged.
                action.ActionDelegate = actionDelegate;
            }
            else
            {
                action = new CAction(name, actionDelegate);
                m_actions.Add(action);
            }

            // Reached on both branches, so listeners also get OnActionRegistered for replacements.
            if (registryDelegate != null)
            {
                registryDelegate.OnActionRegistered(this, action);
            }
            return action;
        }

        public bool Unregister(string name)
        {
            // Matches names exactly; RegisterAction keeps at most one action per name, so at most
            // one action is removed.
            return RemoveActions(action => action.Name == name);
        }

        public bool Unregister(Delegate actionDelegate)
        {
            // Uses delegate equality, so a separately created delegate for the same method and
            // target also matches.
            return RemoveActions(action => action.ActionDelegate == actionDelegate);
        }

        /// <summary>
        /// Removes every action whose delegate belongs to the target object.
        /// </summary>
        public bool UnregisterAll(object target)
        {
            // The null check matters: static-method delegates have a null Target, so null would
            // otherwise remove them all.
            return target != null && RemoveActions(action => action.ActionDelegate.Target == target);
        }

        private bool RemoveActions(CActionFilter filter)
        {
            // Matches are collected first and then removed one by one, so m_actions is not
            // modified while it is being searched.
            var removed = m_actions.FindAll(action => filter(action));
            foreach (var action in removed)
            {
                m_actions.Remove(action);
                if (registryDelegate != null)
                {
                    registryDelegate.OnActionUnregistered(this, action);
                }
            }
            return removed.Count > 0;
        }

        public CAction FindAction(int id)
        {
            return m_actions.Find(action => action.Id == id);
        }

        public CAction FindAction(string name)
        {
            return m_actions.Find(action => action.Name == name);
        }

        public void Register(CVar cvar)
        {
            if (cvar == null)
            {
                throw new ArgumentNullException("cvar");
            }
            // A variable already in the list stays as it is and gets no second notice; unlike
            // actions, no name check is made.
            if (m_variables.Contains(cvar))
            {
                return;
            }

            m_variables.Add(cvar);
            if (registryDelegate != null)
            {
                registryDelegate.OnVariableRegistered(this, cvar);
            }
        }

        public CVar FindVariable(int id)
        {
            return m_variables.Find(cvar => cvar.Id == id);
        }

        public CVar FindVariable(string name)
        {
            return m_variables.Find(cvar => cvar.Name == name);
        }

        /// <summary>
        /// Unregisters every action (reporting each), forgets the variables and the delegate.
        /// </summary>
        public void Destroy()
        {
            // Actions are removed while registryDelegate is still set, so each one gets its
            // unregister notice before the delegate is dropped.
            RemoveActions(action => true);
            // Variables are cleared without any delegate notice.
            m_variables.Clear();
            registryDelegate = null;
        }
    }
}
