/*
 * Gives an aimable object its own material variant with a fresnel rim. Awake finds or adds a
 * MaterialVariants component and registers MaterialVariantConstructor under the key "AimableView".
 * The constructor builds copies of a renderer's shared materials using the serialized fresnel
 * color, power and strength.
 */
using System;
using Aftermath.Client.Core.Utilities;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Views.Aiming
{
    /// <summary>
    /// View for an object that can be aimed 
    /// </summary>
    public sealed class AimableView : MonoBehaviour, IAimable
    {
        [SerializeField]
        private CrosshairView _crosshairView;

        private Assets.Aftermath.Code.Graphics.MaterialVariants _materialVariants;
        private Assets.Aftermath.Code.Graphics.Billboard _crosshairBillboard;
        private CrosshairView _crosshair;

        /// <summary>
        /// Fresnel color, power and strength applied to each cloned uber material.
        /// </summary>
        [SerializeField]
        private Color _fresnelColor = Color.red;
        [SerializeField, Range(0.5f, 5f)] 
        private Single _fresnelPower = 1f;
        [SerializeField, Range(0f, 1f)]
        private Single _fresnelStrength = 1f;

        private void Awake()
        {
            _materialVariants = gameObject.GetComponent<Assets.Aftermath.Code.Graphics.MaterialVariants>();
            if (!_materialVariants)
            {
                _materialVariants = gameObject.AddComponent<Assets.Aftermath.Code.Graphics.MaterialVariants>();
            }
            _materialVariants.UpdateMaterialVariant("AimableView", MaterialVariantConstructor);
        }

        /// <summary>
        /// Returns a new array in the same length and order as the renderer's shared materials, so
        /// each slot keeps its place. Every material is cloned, but only those that IsUberMaterial
        /// accepts get fresnel enabled and set.
        /// </summary>
        private Material[] MaterialVariantConstructor(Renderer renderer)
        {
            var srcMaterials = renderer.sharedMaterials;
            var materailsCount = srcMaterials.Length;
            var dstMaterials = new Material[materailsCount];
            for (var i = 0; i < materailsCount; ++i)
            {
                // Cloning leaves the shared material asset unchanged, along with every other
                // renderer that uses it.
                dstMaterials[i] = Instantiate(srcMaterials[i]) as Material;
                if (Assets.Aftermath.Code.Graphics.MaterialUtils.IsUberMaterial(srcMaterials[i]))
                {
                    Assets.Aftermath.Code.Graphics.MaterialUtils.EnableFresnel(dstMaterials[i], true);
                    Assets.Aftermath.Code.Graphics.MaterialUtils.SetFresnel(
                        dstMaterials[i],
                        _fresnelStrength,
                        _fresnelPower,
                        _fresnelColor);
                }
            }
            
            return dstMaterials;
        }

        public void ToggleHighlight(Boolean isHighlighted)
        {
        }
    }
}
