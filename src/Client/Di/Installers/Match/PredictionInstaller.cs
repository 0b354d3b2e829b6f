/*
 * Sets up client-side prediction and reconciliation. It binds the ECS simulation systems as
 * singletons and exposes them as an ordered ExecutableSystem list. It also binds the services for
 * comparing, copying, predicting and reconciling game state. Finally it replaces any existing tick
 * system list with a fixed sequence of ten tick systems. Every entry in both lists is resolved
 * from the container when the list is built, so each entry's type needs a binding there.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core.GameTickSystems;
using Aftermath.Client.GamePlay.ECS;
using Aftermath.Client.GamePlay.Predictions;
using Aftermath.Client.GamePlay.Reconciliation;
using Aftermath.Common.ECS;
using Aftermath.Common.Input;
using Aftermath.Common.Physics;
using Aftermath.Common.WorldState;
using Aftermath.Common.WorldState.AmmoPowerUps;
using Aftermath.Common.WorldState.EffectSystems;
using Aftermath.Common.WorldState.Grenades;
using Aftermath.Common.WorldState.MatchStart;
using Aftermath.Common.WorldState.Shooting;
using Aftermath.Common.WorldState.Weapons;
using JetBrains.Annotations;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match
{
  public sealed class PredictionInstaller : Installer<PredictionInstaller>
  {
    public override void InstallBindings()
    {
      // Nested installer on the same container; it supplies the ECS systems and their ordered
      // list.
      SystemsInstaller.Install(Container);

      Container.Bind<IGameStateComparer>().To<GameStateComparer>().AsSingle();
      Container.Bind<IEcsExecutor>().To<EcsExecutor>().AsSingle();
      Container.Bind<IGameStatePrediction>().To<GameStatePrediction>().AsSingle();
      Container.Bind<IGameStateReconciliation>().To<GameStateReconciliation>().AsSingle();
      Container.Bind<IGameStateCopier>().To<GameStateCopier>().AsSingle();
      Container.Bind<IWrongPredictionsCounter>().To<WrongPredictionsCounter>().AsSingle();

      // Singletons, so the tick list below receives the same instances as any other consumer.
      Container.Bind<ReconconciliateTickSystem>().ToSelf().AsSingle();
      Container.Bind<PredictStateTickSystem>().ToSelf().AsSingle();
      Container.Bind<SimpleGameTickSystem>().ToSelf().AsSingle();

      // A tick list bound by an earlier installer would otherwise sit beside this one and make a
      // single resolve ambiguous.
      Container.Unbind<List<IGameTickSystem>>();
      // Order is fixed by position in the list. Reconciliation comes before input marking,
      // prediction follows the time update, and ApplyGameStateTickSystem is last.
      Container.Bind<List<IGameTickSystem>>().FromMethod(context =>
      {
        return new List<IGameTickSystem>
        {
          context.Container.Resolve<ForceDisconnectTickSystem>(),
          context.Container.Resolve<UpdateTimeOffsetTickSystem>(),
          context.Container.Resolve<SynchronizeTimeTickSystem>(),
          context.Container.Resolve<ReconconciliateTickSystem>(),
          context.Container.Resolve<MarkInputTickSystem>(),
          context.Container.Resolve<UpdateTimeTickSystem>(),
          context.Container.Resolve<PredictStateTickSystem>(),
          context.Container.Resolve<CalculateLeadTimeTickSystem>(),
          context.Container.Resolve<CheckFinishMatchTickSystem>(),
          context.Container.Resolve<ApplyGameStateTickSystem>(),
        };
      });
    }


    /// <summary>
    /// Private and installed only through the static Install call above.
    /// </summary>
    [UsedImplicitly]
    private class SystemsInstaller : Installer<SystemsInstaller>
    {
      public override void InstallBindings()
      {
        Container.Bind<InitPhysicsWorldSystem>().ToSelf().AsSingle();
        // Limited to PhysicsWorld, so the value 1/30 (about 0.0333) does not leak into other float
        // dependencies.
        Container.Bind<float>().FromInstance(1f / 30f).AsSingle()
          .WhenInjectedInto<PhysicsWorld>();
        // Equivalent to ToSelf; one PhysicsWorld is shared by all systems that inject it.
        Container.Bind<PhysicsWorld>().To<PhysicsWorld>().AsSingle();
        Container.Bind<CharacterStatsSystem>().ToSelf().AsSingle();
        Container.Bind<WeaponStatsSystem>().ToSelf().AsSingle();
        Container.Bind<SpawnPhysicsDynamicsBodiesSystem>().ToSelf().AsSingle();
        Container.Bind<ControlSystem>().ToSelf().AsSingle();
        Container.Bind<AimingSystem>().ToSelf().AsSingle();
        Container.Bind<UpdatePhysicsTransformsSystem>().ToSelf().AsSingle();
        Container.Bind<CharacterRotationSystem>().ToSelf().AsSingle();
        Container.Bind<MovePhysicsSystem>().ToSelf().AsSingle();
        Container.Bind<GrenadeStartThrowSystem>().ToSelf().AsSingle();
        Container.Bind<GrenadeThrowSystem>().ToSelf().AsSingle();
        Container.Bind<ShootingSystem>().ToSelf().AsSingle();
        Container.Bind<WeaponShotLastBulletSystem>().ToSelf().AsSingle();
        Container.Bind<ChangeWeaponSystem>().ToSelf().AsSingle();
        Container.Bind<LowerWeaponSystem>().ToSelf().AsSingle();
        Container.Bind<RiseWeaponSystem>().ToSelf().AsSingle();
        Container.Bind<ReloadingSystem>().ToSelf().AsSingle();
        Container.Bind<ReadyWeaponSystem>().ToSelf().AsSingle();
        Container.Bind<DestroyPhysicsDynamicsBodiesSystem>().ToSelf().AsSingle();
        Container.Bind<PickupAmmoPowerUpSystem>().ToSelf().AsSingle();
        Container.Bind<AddAmmoSystem>().ToSelf().AsSingle();
        Container.Bind<StartShootingSystemClient>().ToSelf().AsSingle();
        Container.Bind<WeaponDamageChargeClientSystem>().ToSelf().AsSingle();
        Container.Bind<WeaponPowershotClientSystem>().ToSelf().AsSingle();
        Container.Bind<ValidateCurrentTargetSystem>().ToSelf().AsSingle();
        Container.Bind<SelectingTargetSystem>().ToSelf().AsSingle();
        Container.Bind<SendShotTargetSystem>().ToSelf().AsSingle();
        Container.Bind<DeathmatchMatchStartSystem>().ToSelf().AsSingle();
        Container.Bind<SlowingEffectSystem>().ToSelf().AsSingle();
        Container.Bind<DelSlowingEffectsSystem>().ToSelf().AsSingle();
        Container.Bind<ClientWeaponChargeProgressSystem>().ToSelf().AsSingle();

        // Each system is the singleton bound above, so this list and direct injections hold the
        // same objects. The grouping follows the sequence in the list: setup and body respawn,
        // then input and effects, then movement, then targeting, then pickups, grenades and
        // shooting, then weapon state, then target validation and charge progress.
        Container.Bind<List<ExecutableSystem>>().FromMethod(context =>
        {
          return new List<ExecutableSystem>
          {
            context.Container.Resolve<InitPhysicsWorldSystem>(), //Этот system должен быть самый первый из списка
            context.Container.Resolve<CharacterStatsSystem>(),
            context.Container.Resolve<WeaponStatsSystem>(),
            context.Container.Resolve<DestroyPhysicsDynamicsBodiesSystem>(),
            context.Container.Resolve<SpawnPhysicsDynamicsBodiesSystem>(),
            context.Container.Resolve<DeathmatchMatchStartSystem>(),

            context.Container.Resolve<ControlSystem>(),
            context.Container.Resolve<SlowingEffectSystem>(),
            context.Container.Resolve<DelSlowingEffectsSystem>(),

            context.Container.Resolve<UpdatePhysicsTransformsSystem>(),
            context.Container.Resolve<MovePhysicsSystem>(),
            context.Container.Resolve<CharacterRotationSystem>(),

            context.Container.Resolve<AimingSystem>(),
            context.Container.Resolve<SelectingTargetSystem>(),


            context.Container.Resolve<PickupAmmoPowerUpSystem>(),
            context.Container.Resolve<GrenadeStartThrowSystem>(),
            context.Container.Resolve<GrenadeThrowSystem>(),
            context.Container.Resolve<StartShootingSystemClient>(),
            context.Container.Resolve<WeaponDamageChargeClientSystem>(),
            context.Container.Resolve<WeaponPowershotClientSystem>(),
            context.Container.Resolve<ShootingSystem>(),
            context.Container.Resolve<SendShotTargetSystem>(),
            context.Container.Resolve<WeaponShotLastBulletSystem>(),


            context.Container.Resolve<ChangeWeaponSystem>(),
            context.Container.Resolve<LowerWeaponSystem>(),
            context.Container.Resolve<RiseWeaponSystem>(),
            context.Container.Resolve<ReloadingSystem>(),
            context.Container.Resolve<ReadyWeaponSystem>(),
            context.Container.Resolve<AddAmmoSystem>(),
            
            context.Container.Resolve<ValidateCurrentTargetSystem>(),
            context.Container.Resolve<ClientWeaponChargeProgressSystem>()
          };
        });
      }
    }
  }
}
