// Stand-in for FMOD Studio's FMOD.Studio.STOP_MODE.
namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }
}
