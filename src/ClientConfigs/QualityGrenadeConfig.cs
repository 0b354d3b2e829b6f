/*
 * Serializable bundle of grenade view references: explosion, barrier and healing effects plus the
 * barrier shield and healing pool views. Copies of the struct share the referenced objects.
 */
using System;
using Aftermath.Client.GamePlay.Views.Barriers;
using Aftermath.Client.GamePlay.Views.Grenades;
using Aftermath.Client.GamePlay.Views.HealingPool;

namespace Aftermath.ClientConfigs
{

[Serializable]
public struct QualityGrenadeConfig
{
    public DamageExplosiveGrenadeEffect DamageExplosiveGrenadeEffect;
    public GrenadeBarrierExplosingView GrenadeBarrierExplosingView;
    public GrenadeHealingExplosingView GrenadeHealingExplosingView;
    public BarrierShieldView BarrierShieldView;
    public HealingPoolView HealingPoolView;
}
}
