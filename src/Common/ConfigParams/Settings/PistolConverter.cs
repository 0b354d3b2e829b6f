/*
 * Gives each client a default pistol built from the pistol level entry equal to the client's
 * level. For a match it creates an item type entity holding that level's stats as EquipmentType
 * modifiers. It then replaces the shot damage with a value derived from the configured DPS. Last,
 * it creates an item instance owned by the client that refers to that type, plus three entities
 * for the body, barrel and butt view parts. A client whose level has no entry gets no pistol.
 */
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;

namespace Aftermath.Common.ConfigParams.Settings
{
    public class PistolConverter : IDataUnpacker
    {
        private readonly com.solvovel.aftermath.gameconfig.model.game.transport.GameServerConfig _config;

        private float _pistolDpsMul;

        private const string PistolId = "pistol";
        private const string PistolSlotId = "default_weapon";
        private const string DpsId = "DPS";
        private const string PistolIconId = "default_pistol_body";
        private const string CommonId = "common";

        private const string ViewComponentBodyId = "body";
        private const string ViewComponentBarrelId = "barrel";
        private const string ViewComponentButtId = "butt";

        private const string ViewComponentBarrel = "default_pistol_barrel";
        private const string ViewComponentButt = "default_pistol_butt";
        private const string ViewComponentBody = "default_pistol_body";

        public PistolConverter(com.solvovel.aftermath.gameconfig.model.game.transport.GameServerConfig config)
        {
            _config = config;
        }

        public void Unpack(GameState gs)
        {
            var pistolConfig = _config.Pistol;
            var levels = pistolConfig.Levels;
            // Each client is handled on its own, so every client gets its own item type entity
            // even when two clients share a level.
            foreach (var clientKeyValue in gs.RuleBook.Client)
            {
                for (int i = 0; i < levels.Count; i++)
                {
                    if (levels[i].Level.Value == clientKeyValue.Value.Level)
                    {
                        var currentLevel = levels[i];
                        var pistolModifierEntity = gs.RuleBook.CreateEntity();
                        pistolModifierEntity.AddItemType(PistolId, PistolSlotId);
                        ConfigStatsConverter.ConvertStats(currentLevel.Stats, gs, pistolModifierEntity.Id,
                            StatModifier.Stage.EquipmentType);

                        // DPS stays 0 when the level has no DPS stat; if several are present the
                        // last one wins.
                        var dps = 0.0f;
                        foreach (var stat in currentLevel.Stats)
                        {
                            if (stat.Id.Value == DpsId)
                            {
                                dps = stat.Value;
                            }
                        }

                        // Runs after ConvertStats, so the derived shot damage replaces any
                        // configured one.
                        CalculateWeaponShotDamage(pistolModifierEntity.WeaponModifier, dps);

                        var client = gs.RuleBook[clientKeyValue.Key];
                        var itemInstance = gs.RuleBook.CreateEntity();
                        itemInstance.AddItemInstance(client, pistolModifierEntity, levels[i].Level.Value,
                            PistolIconId, CommonId, 0, 0);

                        gs.RuleBook.CreateEntity().AddItemViewComponent(itemInstance,
                            ViewComponentBodyId, ViewComponentBody);
                        gs.RuleBook.CreateEntity().AddItemViewComponent(itemInstance,
                            ViewComponentBarrelId, ViewComponentBarrel);
                        gs.RuleBook.CreateEntity().AddItemViewComponent(itemInstance,
                            ViewComponentButtId, ViewComponentButt);

                        // Stops at the first level entry that matches.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Derives per-shot damage from DPS: fire time from clip size, burst size, burst delay,
        /// shot delay and reload time goes with DPS and clip size into ComputeShootDamage. The
        /// operator is set to Set so the stat takes the computed value.
        /// </summary>
        private void CalculateWeaponShotDamage(WeaponModifier pistolModifier, float dps)
        {

            var reloadTime = WeaponUtils.ComputeFireTime(pistolModifier.ClipSize, pistolModifier.BurstSize,
                pistolModifier.BurstDelay, pistolModifier.ShotDelay, pistolModifier.ReloadTime);
            pistolModifier.ShotDamageOp = StatModifier.Op.Set;
            pistolModifier.ShotDamage = WeaponUtils.ComputeShootDamage(reloadTime, dps, pistolModifier.ClipSize);
        }
    }
}
