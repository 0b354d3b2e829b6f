// Stand-in for FMOD's Unity integration FMODUnity.BusNotFoundException.
using System;

namespace FMODUnity
{
    public class BusNotFoundException : Exception
    {
        public BusNotFoundException(string path) : base("FMOD bus not found: '" + path + "'")
        {
        }
    }
}
