// Stand-in for the Lunar console's LunarConsolePlugin.CVar: a named console variable that keeps
// its value as text, converts it for its type and tells its delegates when the value changes.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LunarConsolePlugin
{
    /// <summary>
    /// Each instance takes an Id from a static counter and keeps its value only as text. The typed
    /// properties parse or format that text on every access, so nothing is cached between reads.
    /// </summary>
    public sealed class CVar
    {
        /// <summary>
        /// Shared by all instances and incremented before use, so the first CVar created gets Id 1
        /// and the next gets 2.
        /// </summary>
        private static int s_nextId;

        private readonly List<CVarChangedDelegate> m_delegates = new List<CVarChangedDelegate>();
        private string m_value;
        /// <summary>
        /// Starts as Undefined, whose NaN bounds make HasRange false until a valid range is set.
        /// </summary>
        private CVarValueRange m_range = CVarValueRange.Undefined;

        /// <summary>
        /// Booleans are stored as "1" or "0", so a default of true becomes "1".
        /// </summary>
        public CVar(string name, bool defaultValue, CFlags flags = CFlags.None)
            : this(name, CVarType.Boolean, defaultValue ? "1" : "0", flags)
        {
        }

        public CVar(string name, int defaultValue, CFlags flags = CFlags.None)
            : this(name, CVarType.Integer, defaultValue.ToString(CultureInfo.InvariantCulture), flags)
        {
        }

        /// <summary>
        /// Invariant culture keeps the decimal point, so 0.5 is stored as "0.5" even where the
        /// current culture writes "0,5".
        /// </summary>
        public CVar(string name, float defaultValue, CFlags flags = CFlags.None)
            : this(name, CVarType.Float, defaultValue.ToString(CultureInfo.InvariantCulture), flags)
        {
        }

        public CVar(string name, string defaultValue, CFlags flags = CFlags.None)
            : this(name, CVarType.String, defaultValue, flags)
        {
        }

        /// <summary>
        /// All public constructors lead here. A null name throws before the counter is incremented,
        /// so a failed construction consumes no Id.
        /// </summary>
        private CVar(string name, CVarType type, string defaultValue, CFlags flags)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            Id = ++s_nextId;
            Name = name;
            Type = type;
            Flags = flags;
            DefaultValue = defaultValue;
            // The value starts equal to DefaultValue without going through the setter, so no
            // delegate is notified during construction.
            m_value = defaultValue;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public CVarType Type { get; private set; }
        public CFlags Flags { get; private set; }
        public string DefaultValue { get; private set; }

        public CVarValueRange Range
        {
            get { return m_range; }
            // No check is made here. A range with NaN, or with max not above min, is stored, but
            // HasRange then reports false.
            set { m_range = value; }
        }

        public bool HasRange
        {
            get { return m_range.IsValid; }
        }

        /// <summary>
        /// The value as text: "1"/"0" for booleans, invariant-culture numbers for numeric types.
        /// Setting a different text notifies the delegates.
        /// </summary>
        public string Value
        {
            get { return m_value; }
            set
            {
                // String == is ordinal, so for an integer CVar "05" differs from "5" and notifies,
                // even though IntValue is 5 in both cases.
                if (m_value == value)
                {
                    return;
                }
                m_value = value;
                NotifyChanged();
            }
        }

        public int IntValue
        {
            get
            {
                // A float CVar holding "2.7" reads as 2 here because the cast truncates toward
                // zero; parsing "2.7" as an integer would fail and yield 0.
                if (Type == CVarType.Float)
                {
                    return (int) FloatValue;
                }
                int value;
                // Text that is not an integer, such as "abc" or an empty string, yields 0 instead
                // of throwing.
                return int.TryParse(m_value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
            set
            {
                // Booleans stay normalised to "1"/"0": setting 5 stores "1", and BoolValue reads
                // it back as true.
                Value = Type == CVarType.Boolean
                    ? (value != 0 ? "1" : "0")
                    : value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public float FloatValue
        {
            get
            {
                float value;
                return float.TryParse(m_value, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
            }
            set
            {
                // An integer CVar truncates the float, so setting 3.9 stores "3"; other types
                // receive the float's invariant-culture text.
                Value = Type == CVarType.Integer
                    ? ((int) value).ToString(CultureInfo.InvariantCulture)
                    : value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public bool BoolValue
        {
            get { return IntValue != 0; }
            // Goes through IntValue, so the stored text becomes "1" or "0" whatever the CVar's
            // type.
            set { IntValue = value ? 1 : 0; }
        }

        public void AddDelegate(CVarChangedDelegate del)
        {
            if (del == null)
            {
                throw new ArgumentNullException("del");
            }
            // Duplicates are ignored, so a delegate added twice is called once per change and
            // removed by a single RemoveDelegate call.
            if (!m_delegates.Contains(del))
            {
                m_delegates.Add(del);
            }
        }

        public void RemoveDelegate(CVarChangedDelegate del)
        {
            // Removing a delegate that was never added does nothing.
            m_delegates.Remove(del);
        }

        /// <summary>
        /// Removes every delegate whose method belongs to the given object.
        /// </summary>
        public void RemoveDelegates(object target)
        {
            // Delegates to static methods have a null Target, so passing null removes all of them;
            // the comparison is by reference.
            m_delegates.RemoveAll(del => del.Target == target);
        }

        private void NotifyChanged()
        {
            // A delegate may remove itself while being called.
            foreach (var del in m_delegates.ToArray())
            {
                // Because the loop runs over a snapshot, a delegate added during notification is
                // not called until the next change.
                del(this);
            }
        }

        public override string ToString()
        {
            // For example, a CVar named speed with value 2 and default 1 prints as "speed 2 [1]".
            return string.Format("{0} {1} [{2}]", Name, m_value, DefaultValue);
        }
    }
}
