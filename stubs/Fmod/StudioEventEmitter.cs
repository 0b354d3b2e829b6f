// Stand-in for FMOD's Unity integration FMODUnity.StudioEventEmitter (a component that plays an
// event). Callers here only name the type.
using UnityEngine;

namespace FMODUnity
{
    public class StudioEventEmitter : MonoBehaviour
    {
    }
}
