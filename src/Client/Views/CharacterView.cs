/*
 * Exposes the parts of a character rig that other code drives: mounting points, animation
 * controller, limb IK, skinned mesh and a switch sound effect. RequireComponent guarantees the
 * mounting points provider, animation controller and LimbIK exist on the same object, and Awake
 * caches them. ExecuteInEditMode makes Awake run in the editor too. BaseCharacterViewController
 * reads these properties right after instantiating the prefab, which works because Awake runs
 * during Instantiate.
 */
using Aftermath.Client.Views.Effects;
using Aftermath.Client.Views.UI.Providers;
using Aftermath.Client.GamePlay.Views;
using RootMotion.FinalIK;
using UnityEngine;

namespace Aftermath.Client.Views
{
    [RequireComponent(typeof(MountingPointsProvider))]
    [RequireComponent(typeof(CharacterAnimationController))]
    [RequireComponent(typeof(LimbIK))]
    [ExecuteInEditMode]
    public sealed class CharacterView : MonoBehaviour
    {
        [SerializeField] private SkinnedMeshRenderer _skinnedMeshRenderer;
        [SerializeField] private LimbIK _limbIk;

        private IMountingPointsProvider _mountingPointsProvider;
        private CharacterAnimationController _characterAnimationController;

        [SerializeField] private SingleSoundEffect _switchSoundEffect;

        public IMountingPointsProvider MountingPointsProvider
        {
            // Null until Awake has run.
            get { return _mountingPointsProvider; }
        }

        public SkinnedMeshRenderer SkinnedMeshRenderer
        {
            get { return _skinnedMeshRenderer; }
        }

        public LimbIK LimbIk
        {
            get { return _limbIk; }
        }

        public CharacterAnimationController CharacterAnimationController
        {
            get
            {
                return _characterAnimationController;
            }
        }

        public SingleSoundEffect SwitchSoundEffect
        {
            get { return _switchSoundEffect; }
        }
        
        private void Awake()
        {
            _mountingPointsProvider = GetComponent<IMountingPointsProvider>();
            _characterAnimationController = GetComponent<CharacterAnimationController>();
            // This overwrites whatever was assigned to the serialized _limbIk field with the
            // LimbIK on this object.
            _limbIk = GetComponent<LimbIK>();
        }
    }
}
