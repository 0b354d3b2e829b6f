/*
 * Serialized list of per-weapon view settings. This asset only stores the list and does no lookup
 * by id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Aftermath.ClientConfigs
{
    [CreateAssetMenu(fileName = "WeaponTypeViewConfig", menuName = "Configs/WeaponTypeView Config")]
    public sealed class WeaponTypeViewConfig : ScriptableObject
    {
        public List<WeaponViewParameters> WeaponViewParameterses;
    }
}
