/*
 * Builds a weapon from three prefab parts loaded from Resources by path. The barrel and butt
 * attach to the body at named mounting points, and the body is parented under a new object
 * carrying WeaponView. The hand IK and shot-effect points are then looked up on the assembled body
 * and exposed as properties.
 */
namespace Aftermath.Client.Views.UI
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Основное представление оружия.
    /// </summary>
    public sealed class WeaponView : MonoBehaviour
    {
        #region const

        private const string Loc01MountingPointId = "Loc01";
        private const string Loc02MountingPointId = "Loc02";
        private const string LftHandPointId = "IK_L";
        private const string RhtHandPointId = "IK_R";
        private const string LftHandLobbyPointId = "IK_L_Lobby";
        private const string ShotFxPointId = "Shot_FX";

        #endregion

        #region fields

        public Client.Views.UI.Components.Weapons.Composite Barrel { get; private set; }
        public Client.Views.UI.Components.Weapons.Composite Body { get; private set; }
        public Client.Views.UI.Components.Weapons.Composite Butt { get; private set; }

        public Transform LftHandLobbyPoint { get; private set; }
        public Transform LftHandPoint { get; private set; }
        public Transform RhtHandPoint { get; private set; }
        public Transform ShotFxPoint { get; private set; }

        #endregion

        #region methods

        /// <summary>
        /// components must contain the keys barrel, body and butt, each holding a Resources path. A
        /// missing key throws KeyNotFoundException, which is rethrown unchanged. Each call creates
        /// a new root object and new instances of all three parts.
        /// </summary>
        public static WeaponView Build(Dictionary<string,string> components, string name = "Weapon")
        {
            try
            {
                var result = new GameObject(name, typeof(WeaponView)).GetComponent<WeaponView>();

                var barrel = result.Barrel = Instantiate(Resources.Load<Client.Views.UI.Components.Weapons.Composite>(components["barrel"]));
                var body   = result.Body = Instantiate(Resources.Load<Client.Views.UI.Components.Weapons.Composite>(components["body"]));
                var butt   = result.Butt = Instantiate(Resources.Load<Client.Views.UI.Components.Weapons.Composite>(components["butt"]));

                // Parts are attached before the lookups below, which all search from the body.
                body.Attach(barrel, Loc01MountingPointId);
                body.Attach(butt, Loc02MountingPointId);

                // Passing false keeps the body's local offset under the new root rather than its
                // world position.
                body.transform.SetParent(result.transform, false);              

                result.LftHandPoint = body.FindMountingPointTransform(LftHandPointId);
                result.RhtHandPoint = body.FindMountingPointTransform(RhtHandPointId);
                result.ShotFxPoint = body.FindMountingPointTransform(ShotFxPointId);

                result.LftHandLobbyPoint = body.FindMountingPointTransform(LftHandLobbyPointId);

                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
}
