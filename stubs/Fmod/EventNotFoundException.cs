// Stand-in for FMOD's Unity integration FMODUnity.EventNotFoundException.
using System;

namespace FMODUnity
{
    public class EventNotFoundException : Exception
    {
        public EventNotFoundException(string path) : base("FMOD event not found: '" + path + "'")
        {
        }
    }
}
