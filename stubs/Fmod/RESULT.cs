// Stand-in for FMOD's FMOD.RESULT (the status every FMOD call returns).
namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE,
        ERR_INVALID_PARAM,
        ERR_EVENT_NOTFOUND
    }
}
