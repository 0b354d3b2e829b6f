/*
 * Checks views built from the GameplayCharacter prefab resource, using AvatarView.Factory with
 * only the prefab given. One test sends a view through a memory pool and back, then checks that
 * effects added afterwards are found by GetEffect. The other runs the grenade-in-hand presenter on
 * a minimal game state and checks where the grenade view ends up. Each test destroys the view's
 * parent object in a finally block so the instantiated objects do not outlive it.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Views.Effects;
using Aftermath.Common;
using Aftermath.Common.Logging;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Res
{
    [Collection("Engine")]
    public class AvatarViewTests
    {
        [Fact]
        public void AnAvatarViewBackFromItsPoolTakesItsEffectsAgain()
        {
            var factory = new AvatarView.Factory(null, null, null, Resources.Load<GameObject>("GameplayCharacter").GetComponent<AvatarView>(), null);
            var container = new DiContainer();
            // The pool gets its instances from the factory's Create, like the avatar views used in
            // play.
            container.BindMemoryPool<AvatarView, AvatarView.Pool>().FromMethod(c => factory.Create());
            var pool = container.Resolve<AvatarView.Pool>();
            var view = pool.Spawn();
            try
            {
                // An avatar's view goes back to the pool and comes out for the next avatar, which gets its effects as
                // the avatar presenter gives them.
                pool.Despawn(view);
                // A view may come out of the pool that was despawned just before, so effects must
                // still register on a reused view.
                view = pool.Spawn();
                var heal = view.gameObject.AddComponent<EmptyEffect>();
                view.EffectsFx.Add(new KeyValuePair<EffectTypes, IEffect>(EffectTypes.Heal, heal));
                Assert.Same(heal, view.GetEffect(EffectTypes.Heal));
            }
            finally
            {
                // Destroying the parent object also removes the view beneath it.
                Object.Destroy(view.transform.parent.gameObject);
            }
        }

        [Fact]
        public void TheGrenadeInHandIsHeldInTheRightHand()
        {
            var view = new AvatarView.Factory(null, null, null, Resources.Load<GameObject>("GameplayCharacter").GetComponent<AvatarView>(), null).Create();
            try
            {
                var pools = new GameState.GameStatePools();
                var gs = new GameState(NullLog.Instance, pools) { RuleBook = new Aftermath.Common.RuleBook.TableSet(pools.RuleBook) };
                // The rule book client under the avatar's id 2 has the class name used as the key
                // of the grenade prefab dictionary below.
                gs.RuleBook.CreateEntity(2).AddClient().ClassName = "Stalker";
                var avatar = gs.WorldState.CreateEntity(2);
                avatar.AddHealth();
                avatar.AddGrenadeInHand();
                var grenades = new Dictionary<string, GrenadeView> { { "Stalker", Resources.Load<GameObject>("Grenades/GrenadeView").GetComponent<GrenadeView>() } };
                new GrenadeInHandPresenter(new GrenadePrefabProvider(grenades)).UpdateComponent(new ProcessedGameStateData { ProcessedState = gs }, 2, view);

                // The true flag includes inactive children, so the grenade is found even if the
                // presenter has not shown it.
                Assert.Equal("RightHand", view.GetComponentInChildren<GrenadeView>(true).transform.parent.name);
            }
            finally
            {
                Object.Destroy(view.transform.parent.gameObject);
            }
        }
    }
}
