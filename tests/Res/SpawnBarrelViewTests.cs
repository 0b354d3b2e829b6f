/*
 * Loads the SpawnBarrelView prefab into the scene and puts it through a respawn. Once the spawn
 * time is given and frames have run, the barrel's mesh renderer must be on, showing its own
 * material with the _FRESNEL keyword set. Hiding the view must turn the renderer off and put back
 * the exact material instance it started with.
 */
using Aftermath.Client.GamePlay.Views.ExplosiveBarrels;
using UnityEngine;
using Xunit;

namespace Tests.Res
{
    [Collection("Engine")]
    public class SpawnBarrelViewTests
    {
        [Fact]
        public void ARespawningBarrelTeleportsInWithFresnelAndItsHideRestoresTheSharedMaterial()
        {
            var barrel = (GameObject)Object.Instantiate(Resources.Load<GameObject>("SpawnBarrelView"));
            try
            {
                var view = barrel.GetComponent<SpawnBarrelView>();
                var model = barrel.transform.Find("Barrel").GetComponent<MeshRenderer>();
                // Captured before any frame runs, so the NotSame and Same checks below compare
                // against the material the prefab instance came with.
                var shared = model.sharedMaterial;
                EngineLoop.RunFrames(1);

                // 2.9 s before the barrel stands again the spawn mark shows; the teleport begins 1.5 s before it.
                view.UpdateSpawnTime(2.9f);
                EngineLoop.RunFrames(150);
                Assert.True(model.enabled);
                Assert.NotSame(shared, model.sharedMaterial);
                Assert.True(model.sharedMaterial.IsKeywordEnabled("_FRESNEL"));

                view.HideSpawnBarrelView();
                Assert.False(model.enabled);
                Assert.Same(shared, model.sharedMaterial);
            }
            finally
            {
                // In finally so that a failed assertion still removes the instance before the next
                // test in the Engine collection runs.
                Object.Destroy(barrel);
            }
        }
    }
}
