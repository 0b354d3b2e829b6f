// Stand-in for the game engine's UnityEngine.ParticleSystemStopBehavior (no registry serves the engine).
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
}
