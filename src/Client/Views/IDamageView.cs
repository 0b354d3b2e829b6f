/*
 * Shows damage for a uint id coming from a direction.
 */
using UnityEngine;

namespace Aftermath.Client.Views {
    public interface IDamageView {
        void ShowDamage(uint id, Vector3 direction);
    }
}
