using System.IO;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Di;
using Aftermath.Client.Presentation;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding.Unity;
using Aftermath.Client.Presentation.ViewModels.Windows;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityWeld.Binding;
using Xunit;
using Zenject;

namespace Tests.Di
{
    /// <summary>
    /// A scene's installer binds a window with BindViewModel: the scene context installs on Awake,
    /// the window gets the View and binding of one instance of the prefab resource named after it,
    /// and unloading the scene disposes the window (BindViewModel registers it as IDisposable).
    /// The window is a minimal Window&lt;EmptyModel&gt; (no real window compiles yet: their [Binding]
    /// attributes resolve to the Aftermath.Client.Presentation.Binding namespace); the View and
    /// ViewModelBinding components are the project's own.
    /// </summary>
    [Collection(DiEngineCollection.Name)]
    public class SceneViewModelTests
    {
        public sealed class ProbeWindow : Window<EmptyModel>
        {
            public bool Disposed;

            public ProbeWindow(IView view, IViewModelBinding binding) : base(view, binding)
            {
            }

            public IView ShownView
            {
                get { return View; }
            }

            protected override void Dispose()
            {
                base.Dispose();
                Disposed = true;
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
                "{\"$type\": \"" + typeof(View).FullName + "\"}, {\"$type\": \"" + typeof(ViewModelBinding).FullName + "\"}]}");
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
            var view = (View) window.ShownView;
            IViewModelProvider binding = view.GetComponent<ViewModelBinding>();
            Assert.Same(window, binding.GetViewModel());
            Assert.Equal("Windows", view.transform.parent.name);
            Assert.False(view.gameObject.activeSelf);
            window.Show();
            Assert.True(view.gameObject.activeSelf);
            Assert.False(window.Disposed);

            SceneManager.LoadScene("Empty");
            EngineLoop.RunFrames(1);

            Assert.True(window.Disposed);
            Assert.Null(binding.GetViewModel());
            SceneManager.Clear();
            EngineLoop.Reset();
        }
    }
}
