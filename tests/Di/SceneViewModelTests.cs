using System.IO;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Di;
using Aftermath.Client.Presentation;
using Aftermath.Client.Presentation.Binding;
using Aftermath.IoC.View;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests.Di
{
    /// <summary>
    /// A scene's installer binds a window with BindViewModel: the scene context installs on Awake,
    /// the window gets the View and binding of one instance of the prefab resource named after it,
    /// and unloading the scene disposes the window (BindViewModel registers it as IDisposable).
    /// No real window compiles yet (they wait for the UnityWeld stand-in), so the window and its
    /// binding component are minimal doubles; the View is the project's own.
    /// </summary>
    [Collection(DiEngineCollection.Name)]
    public class SceneViewModelTests
    {
        public sealed class ProbeWindow : ViewModel
        {
            public readonly IView View;
            public bool Disposed;

            public ProbeWindow(IView view, IViewModelBinding binding)
            {
                View = view;
                binding.ViewModel = this;
            }

            protected override void Dispose()
            {
                Disposed = true;
            }
        }

        public sealed class ProbeBinding : MonoBehaviour, IViewModelBinding
        {
            public object Bound;

            public object ViewModel
            {
                set { Bound = value; }
            }
        }

        public sealed class ProbeInstaller : MonoInstaller<ProbeInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindViewModel<ProbeWindow>("Windows");
            }
        }

        [Fact]
        public void SceneInstallerBindsAWindowToItsPrefabAndUnloadingTheSceneDisposesIt()
        {
            var root = Path.Combine(Path.GetTempPath(), "di-tests-" + Path.GetRandomFileName());
            Directory.CreateDirectory(root);
            File.WriteAllText(Path.Combine(root, "ProbeWindow.prefab.json"),
                "{\"name\": \"ProbeWindow\", \"active\": false, \"components\": [" +
                "{\"$type\": \"" + typeof(View).FullName + "\"}, {\"$type\": \"" + typeof(ProbeBinding).FullName + "\"}]}");
            Application.SetDataPaths(Path.Combine(root, "data"), null, root);
            EngineLoop.Reset();
            SceneManager.Clear();
            SceneContext context = null;
            SceneManager.RegisterScene("ProbeScene", () =>
            {
                var go = new GameObject("SceneContext");
                context = go.AddComponent<SceneContext>();
                go.AddComponent<ProbeInstaller>();
            });
            SceneManager.RegisterScene("Empty", () => { });

            SceneManager.LoadScene("ProbeScene");
            EngineLoop.RunFrames(2);

            var window = context.Container.Resolve<ProbeWindow>();
            var view = (View) window.View;
            Assert.Same(window, view.GetComponent<ProbeBinding>().Bound);
            Assert.Equal("Windows", view.transform.parent.name);
            Assert.False(view.gameObject.activeSelf);
            window.View.Show();
            Assert.True(view.gameObject.activeSelf);
            Assert.False(window.Disposed);

            SceneManager.LoadScene("Empty");
            EngineLoop.RunFrames(1);

            Assert.True(window.Disposed);
            SceneManager.Clear();
            EngineLoop.Reset();
        }
    }
}
