// Stand-in for FMOD's Unity integration FMODUnity.EventRefAttribute: marks a string field as an
// FMOD event path (an editor picker in Unity; a marker here).
using System;

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute
    {
    }
}
