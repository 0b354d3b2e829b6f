/*
 * Instantiates a character view under a mount transform on Awake, then lets subclasses swap the
 * weapon and armor pieces on it. SetWeapon destroys any previous weapon, builds a new one from a
 * scheme, merges its mesh renderers, parents it to the right-hand mount point and aims the limb IK
 * at one of the weapon's left-hand points. ReplaceArmor destroys the old piece and rebinds the new
 * piece's skinned mesh to the character's skeleton by bone name. The AnimationContext setter
 * forwards to the animation controller and re-aims the IK, so Awake must have run before it is
 * set.
 */
using System.Linq;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Views.UI;
using Aftermath.Client.Views.UI.Components.Weapons;
using RootMotion.FinalIK;
using UnityEngine;

namespace Aftermath.Client.Views
{
    public class BaseCharacterViewController : MonoBehaviour
    {
        [SerializeField] private CharacterView _characterViewPrefab;
        [SerializeField] private Transform _characterPosition;

        private CharacterAnimationContext _context;

        protected CharacterView CharacterView;
        protected WeaponView Weapon;

        protected GameObject Helmet;

        protected GameObject Gauntlets;

        protected GameObject Vest;

        protected GameObject Boots;

        public WeaponView WeaponView
        {
            get { return Weapon; }
        }

        public CharacterAnimationContext AnimationContext
        {
            get
            {
                return _context;
            }

            set
            {
                // Assigning the current value again does nothing, so the animation controller is
                // not re-notified and the IK target is left as is.
                if (_context != value)
                {
                    _context = value;

                    CharacterView.CharacterAnimationController.SetAnimationContext(_context);

                    // UpdateIkTarget reads the weapon's hand points, so it is skipped while no
                    // weapon is equipped.
                    if (Weapon != null)
                    {
                        UpdateIkTarget();
                    }
                }
            }
        }

        protected virtual void Awake()
        {
            CharacterView = Instantiate(_characterViewPrefab, Vector3.zero, Quaternion.identity, _characterPosition);
        }

        protected virtual void SetWeapon(WeaponScheme weaponScheme)
        {
            if (Weapon != null)
            {
                // The IK target is cleared before the weapon is destroyed because the target is a
                // transform belonging to that weapon.
                ClearOldWeapon();
            }

            if (weaponScheme != null)
            {
                Weapon = WeaponView.Build(weaponScheme.WeaponComponents, "Weapon");

                CharacterMerger.MergeMeshRenderers(Weapon.gameObject, false, 256, 256);

                SetupNewWeapon();
            }
            else
            {
                // A null scheme leaves the character unarmed; clearing Weapon makes later context
                // changes skip the IK update.
                Weapon = null;
            }
        }

        protected virtual void ClearOldWeapon()
        {
            CharacterView.LimbIk.solver.target = null;

            Destroy(Weapon.gameObject);
        }

        protected virtual void SetupNewWeapon()
        {
            Weapon.transform.SetParent(CharacterView.MountingPointsProvider.Get("CharacterRhtHand"), false);

            // Specifically set local position to element origo to get it on its place for ik to work;
            var rhtHandPoint = Weapon.RhtHandPoint;
            if (rhtHandPoint != null)
            {
                // Offsetting by the negated hand-point position puts the weapon's right-hand point
                // on the mount origin; a grip point at (0, 0.1, 0) gives the weapon a local
                // position of (0, -0.1, 0).
                Weapon.transform.localPosition = -rhtHandPoint.localPosition;
            }

            UpdateIkTarget();
        }

        /// <summary>
        /// go is passed by ref so the caller's field ends up holding the new piece, or null when
        /// SetupNewEquipment rejects it.
        /// </summary>
        protected virtual void ReplaceArmor(ref GameObject go, GameObject target)
        {
            if (go != null)
            {
                DestroyOldEquipment(go);
            }

            go = target;

            if (go != null)
            {
                SetupNewEquipment(ref go);
            }
        }

        protected virtual void SetupNewEquipment(ref GameObject go)
        {
            go.transform.SetParent(CharacterView.transform, false);

            var armorMergers = go.GetComponentsInChildren<SkinnedMeshRenderer>();
            // Only a piece with exactly one SkinnedMeshRenderer is accepted; with zero or several
            // it is destroyed and the caller's reference is set to null.
            if (armorMergers.Length != 1)
            {
                DestroyOldEquipment(go);
                go = null;
            }
            else
            {
                // ToDictionary throws if two of the character's bones share a name.
                var characterBonesHashMap = CharacterView.SkinnedMeshRenderer.bones.ToDictionary(b => b.name);
                var armorBones = armorMergers[0].bones;
                // Each armor bone whose name matches a character bone is swapped for that bone so
                // the armor deforms with the character's skeleton; unmatched bones keep their own
                // transforms.
                for (int i = 0; i < armorBones.Length; i++)
                {
                    if (characterBonesHashMap.ContainsKey(armorBones[i].name))
                    {
                        armorBones[i] = characterBonesHashMap[armorBones[i].name];
                    }
                }

                // The edited array is written back through the bones property so the renderer uses
                // the remapped bones.
                armorMergers[0].bones = armorBones;
            }
        }

        protected virtual void DestroyOldEquipment(GameObject go)
        {
            Destroy(go);
        }

        protected void UpdateIkTarget()
        {
            // The Default context aims the left hand at LftHandPoint and every other context at
            // LftHandLobbyPoint; Weapon must be non-null here.
            var target = _context == CharacterAnimationContext.Default
                ? Weapon.LftHandPoint
                : Weapon.LftHandLobbyPoint;
            CharacterView.LimbIk.solver.target = target;
        }
    }
}
