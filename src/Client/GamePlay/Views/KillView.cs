/*
 * Shows one of several icon objects on a pooled kill marker. SetIcon switches the visible icon by
 * id, Pool holds reusable instances through Zenject, and Factory instantiates new ones from a
 * prefab under a shared container object.
 */
using Zenject;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
	public sealed class KillView : EntityView
    {
        public enum IconId
        {
            Skull,
            Barrel
        }

        [System.Serializable]
        private struct IconInfo
        {
            public IconId IconId;
            public GameObject GameObject;
        }

        [SerializeField]
        private IconInfo[] _icons;
        private GameObject _icon;

        /// <summary>
        /// Scans every entry, so when ids repeat the last match wins. An unknown id gives null,
        /// which hides the current icon. Objects are toggled only when the chosen icon changes.
        /// </summary>
        public void SetIcon(IconId iconId)
        {
            GameObject icon = null;
            for (int i = 0; i < _icons.Length; i++)
            {
                if (_icons[i].IconId == iconId)
                {
                    icon = _icons[i].GameObject;
                }
            }

            if (_icon != icon)
            {
                if (_icon != null)
                {
                    _icon.SetActive(false);
                }
                _icon = icon;
                if (_icon != null)
                {
                    _icon.SetActive(true);
                }
            }
        }

        public sealed class Pool : MonoMemoryPool<KillView>
        {

        }

        public sealed class Factory : IFactory<KillView>
        {
            private readonly KillView _prefab;
            private readonly Transform _transformGroup;

            /// <summary>
            /// Each factory creates one "KillViews" root when it is constructed, and every instance
            /// it makes is parented there.
            /// </summary>
            public Factory(KillView prefab)
            {
                var container = new GameObject("KillViews");
                _prefab = prefab;
                _transformGroup = container.transform;
            }

            public KillView Create()
            {
                var instance = Object.Instantiate(_prefab, _transformGroup);
                return instance;
            }
        }
    }
}
