namespace Assets.Aftermath.Code.Client.Views.UI
{
    using UnityEngine;

    /// <summary>
    /// Устанавливает материал для MeshRenderer.
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    public class MeshRendererMaterialSetter : MonoBehaviour
    {
        private MeshRenderer _meshRenderer;

        /// <summary>
        /// Кэшированный <see cref="UnityEngine.MeshRenderer"/>
        /// </summary>
        private MeshRenderer MeshRenderer
        {
            get
            {
                // The cached renderer is reused on later calls; RequireComponent ensures
                // GetComponent finds one.
                return _meshRenderer ?? (_meshRenderer = GetComponent<MeshRenderer>());
            }
        }

        /// <summary>
        /// Установить или получить <see cref="UnityEngine.Material"/>
        /// </summary>
        public Material Material
        {
            get
            {
                // sharedMaterial is used so that no per-renderer material copy is created; setting
                // it changes what every user of that material sees only if the asset itself is
                // edited.
                return MeshRenderer.sharedMaterial;
            }

            set
            {
                MeshRenderer.sharedMaterial = value;
            }
        }
    }
}
