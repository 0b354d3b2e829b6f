// Stand-in for Zenject's ProjectContext: the one root context, built on first use from the
// "ProjectContext" prefab resource (holding its installers) and kept across scene loads.
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class ProjectContext : Context
    {
        private static ProjectContext _instance;

        public static bool HasInstance
        {
            get { return _instance != null; }
        }

        public static ProjectContext Instance
        {
            get
            {
                if (_instance == null)
                {
                    Create();
                }
                return _instance;
            }
        }

        private static void Create()
        {
            var prefab = Resources.Load("ProjectContext") as GameObject;
            GameObject gameObject;
            if (prefab == null)
            {
                gameObject = new GameObject("ProjectContext");
                gameObject.SetActive(false);
                gameObject.AddComponent<ProjectContext>();
            }
            else
            {
                var wasActive = prefab.activeSelf;
                prefab.SetActive(false);
                gameObject = Object.Instantiate(prefab);
                prefab.SetActive(wasActive);
                gameObject.name = "ProjectContext";
            }
            Object.DontDestroyOnLoad(gameObject);
            _instance = gameObject.GetComponent<ProjectContext>();
            if (_instance == null)
            {
                throw new ZenjectException("The ProjectContext prefab resource has no ProjectContext component");
            }
            _instance.Run(new DiContainer());
            gameObject.SetActive(true);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
