/*
 * Sets up and drives an offline match. The constructor copies the local player and bot models,
 * keeping only allowed slots, and rewrites the local player's item types to prototype ids. It then
 * appends an unpacker that fills the game state, plus two converters, and hands the whole list to
 * the match loop's Init. When that unpacker runs, it creates two teams, the local player, the bots
 * and the meta match options, in that order. Items come either from debug prototypes or from full
 * Item data with perk flags. Tick advances the loop once per frame until it reports finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.ConfigParams.Settings;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.LocalSimulation.Models;
using Aftermath.Client.Services;
using Aftermath.Common;
using Aftermath.Common.ConfigParams;
using Aftermath.Common.ConfigParams.Settings;
using Aftermath.Common.Match;
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState.Weapons;
using Aftermath.Client.GamePlay.Models;
using com.solvovel.aftermath.gameconfig.model.game.debug.transport;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.LocalSimulation {
    public sealed class LocalMatchNetworkUpdater : ITickable {
        private readonly MatchLoop _loop;
        private readonly GameLogic _gameLogic;
        private readonly List<LocalPlayerModel> _botsModels;
        private readonly LocalPlayerModel _localPlayerModel;

        private readonly GameServerDebugConfig _serverDebugConfig;
        private readonly List<string> _avaliableSlots;
        private readonly List<string> _weaponSlots;

        private readonly bool _botsEnabled;
        private readonly bool _grenadesEnabled;
        
        /// <summary>
        /// Maps stat ids to perk flags; GetPerks sets each flag whose stat is present on the item
        /// with a nonzero value.
        /// </summary>
        private readonly Dictionary<string, ItemPerks> _perksBits = new Dictionary<string, ItemPerks> {
            { "BurningEffectEnabled", ItemPerks.Burning },
            { "ChargeEnabled", ItemPerks.Charging },
            { "DistanceInfluenceEnabled", ItemPerks.Shrapnel },
            { "PowershotEnabled", ItemPerks.Powershot },
            { "PrecisionBonusEnabled", ItemPerks.PreciseAiming },
            { "SlowEffectEnabled", ItemPerks.Slowing },
        };

        public LocalMatchNetworkUpdater(
            MatchLoop loop,
            List<IDataUnpacker> configAppliers,
            GameLogic gameLogic,
            IAccountIdService accountIdService, 
            LocalPlayerModel localPlayerModel, 
            MatchInfo matchInfo,
            GameServerDebugConfig serverDebugConfig,
            bool updatePlayerMatchModel, 
            LocalSimulationConfig localSimulationConfig,
            com.solvovel.aftermath.gameconfig.model.game.transport.GameServerConfig gameConfig) {
            _loop = loop;
            _gameLogic = gameLogic;
            _serverDebugConfig = serverDebugConfig;

            _avaliableSlots = localSimulationConfig.AvaliableSlots;
            _weaponSlots = localSimulationConfig.WeaponSlots;
            _botsEnabled = localSimulationConfig.BotsEnabled;
            _grenadesEnabled = localSimulationConfig.FeatureGrenadesEnabled;

            // Works on copies, so the prototype rewrite below changes neither the caller's model
            // nor the config's Bots list; the Item references are still shared.
            _localPlayerModel = CopyPlayerModel(localPlayerModel);
            _botsModels = new List<LocalPlayerModel>();
            var botsModels = localSimulationConfig.Bots;
            for (int i = 0; i < botsModels.Count; i++) {
                _botsModels.Add(CopyPlayerModel(botsModels[i]));
            }

            // Only the local player's equipment is converted; bot ItemType strings go to the debug
            // prototype path unchanged.
            ChangeTypeToPrototype(_localPlayerModel);
            // The same flag later picks the item path for the local player: true means debug
            // prototypes, false means full Item data.
            if (updatePlayerMatchModel) {
                UpdatePlayerMatchModel(accountIdService);
            }

            // The lambda ignores its state argument and reads the captured matchInfo and
            // _gameLogic when the loop applies it.
            configAppliers.Add(new DataUnpacker(state => InitDataFromMatchMaker(matchInfo, updatePlayerMatchModel)));
            configAppliers.Add(new PistolConverter(gameConfig));
            configAppliers.Add(new BarrelLevelConvertor(gameConfig));

            _loop.Init(configAppliers);
        }

        /// <summary>
        /// Keeps only equipment whose SlotId is in AvaliableSlots; with the default list, an entry
        /// in slot "backpack" is dropped.
        /// </summary>
        private LocalPlayerModel CopyPlayerModel(LocalPlayerModel localPlayerModel) {
            var newLocalModel = new LocalPlayerModel {
                AccountId = localPlayerModel.AccountId,
                Class = localPlayerModel.Class,
                Name = localPlayerModel.Name,
                Team = localPlayerModel.Team,
                Difficulty = localPlayerModel.Difficulty,
                Level = localPlayerModel.Level,
                Equipment = new List<LocalPlayerEquipment>()
            };
            
            foreach (var t in localPlayerModel.Equipment) {
                if (_avaliableSlots.Contains(t.SlotId)) {
                    newLocalModel.Equipment.Add(new LocalPlayerEquipment {
                        ItemType = t.ItemType,
                        SlotId = t.SlotId,
                        Item = t.Item
                    });
                }
            }

            return newLocalModel;
        }

        /// <summary>
        /// For each item, takes the first prototype with the same ItemType. In a weapon slot, any
        /// character class matches. In other slots, the prototype's CharacterClass must equal the
        /// player's Class. For example, two "vest" prototypes for different classes yield the one
        /// for the player's class. When nothing matches, ItemType stays as it was.
        /// </summary>
        private void ChangeTypeToPrototype(LocalPlayerModel localPlayerModel) {
            for (int i = 0; i < localPlayerModel.Equipment.Count; i++) {
                var equipment = localPlayerModel.Equipment[i];
                ItemPrototype itemPrototype = null;

                foreach (var prototype in _serverDebugConfig.ItemPrototypes) {
                    if (prototype.ItemType == equipment.ItemType) {
                        if (_weaponSlots.Contains(equipment.SlotId)) {
                            itemPrototype = prototype;
                            break;
                        } else if (localPlayerModel.Class == prototype.CharacterClass) {
                            itemPrototype = prototype;
                            break;
                        }
                    }
                }

                if (itemPrototype != null) {
                    equipment.ItemType = itemPrototype.Id;
                }
            }
        }

        private void UpdatePlayerMatchModel(IAccountIdService accountIdService) {
            _localPlayerModel.AccountId = accountIdService.Get();
        }

        /// <summary>
        /// Teams must exist first, because CreateClient looks up gs.RuleBook[teamId].
        /// </summary>
        private void InitDataFromMatchMaker(MatchInfo matchInfo, bool createFromDebug) {
            CreateTeams(_gameLogic.GameState);
            CreateLocalPlayer(_gameLogic.GameState, createFromDebug);
            // Both teams full minus the local player; TeamSize 3 asks for 5 bots.
            CreateBots(_gameLogic.GameState, matchInfo.TeamSize * 2 - 1);
            CreateMetaMatchOptions(_gameLogic.GameState, _grenadesEnabled);
        }

        private void CreateMetaMatchOptions(GameState gs, bool grenadesEnabled) {
            // Options go on rule book entity 1, the id CreateTeams gave team 1.
            var metaMatchOptions = gs.RuleBook[1u].AddMetaMatchOptions();
            metaMatchOptions.GrenadesEnabled = grenadesEnabled;
        }

        private void CreateBots(GameState gs, int botsCount) {
            // Set even when no bots end up being created.
            gs.RuleBook.BotsCommonConfig[1u].Enabled = _botsEnabled;
            // Capped by the configured models, so bots are taken in list order. With TeamSize 2
            // and five models, the first three are used. An empty Bots list creates none.
            botsCount = Mathf.Min(botsCount, _botsModels.Count);
            for (int i = 0; i < botsCount; i++) {
                var botModel = _botsModels[i % _botsModels.Count];
                CreateClient(
                    gs, 
                    botModel.AccountId, 
                    botModel.Name,
                    botModel.Team, 
                    botModel.Class,
                    botModel.Equipment, 
                    true,
                    botModel.Difficulty, 
                    botModel.Level,
                    true);
            }
        }

        /// <summary>
        /// Bots always use the debug prototype path; only the local player follows createFromDebug.
        /// </summary>
        private void CreateLocalPlayer(GameState gs, bool createFromDebug) {
            var model = _localPlayerModel;
            CreateClient(
                gs,
                model.AccountId,
                model.Name,
                model.Team,
                model.Class,
                model.Equipment,
                createFromDebug,
                model.Difficulty,
                model.Level);
        }

        /// <summary>
        /// Explicit ids 1 and 2 match the Team range on LocalPlayerModel.
        /// </summary>
        private static void CreateTeams(GameState gs) {
            for (uint i = 1u; i <= 2u; i++) {
                var teamEnt = gs.RuleBook.CreateEntity(i);
                teamEnt.AddTeam();
            }
        }

        /// <summary>
        /// Each client gets a fresh entity. Every item is created at level 1 whatever the player's
        /// level, with each equipment entry converted by the chosen path.
        /// </summary>
        private void CreateClient(
            GameState gs,
            string accountName,
            string name,
            uint teamId,
            string charClass,
            List<LocalPlayerEquipment> equipment,
            bool createFromDebugSettings,
            uint botDifficulty,
            int level,
            bool isBot = false) {
            var clientEnt = gs.RuleBook.CreateEntity();
            clientEnt.AddClient(accountName, name, gs.RuleBook[teamId], charClass, level, isBot, botDifficulty);
            foreach (var playerEquipment in equipment) {
                if (createFromDebugSettings) {
                    DebugSettings.CreateItemFromPrototype(_serverDebugConfig, gs, clientEnt.Id, playerEquipment.ItemType, 1);
                } else {
                    CreateItemFromPrototype(gs, clientEnt.Id, 1, playerEquipment.Item, GetPerks);
                }
            }
        }

        /// <summary>
        /// Resolves the item type entity from the Item's type id, then creates an instance owned by
        /// the client with icon, rarity, power and perks. It attaches view components and converts
        /// the item's stats into EquipmentInstance-stage modifiers on the new entity.
        /// </summary>
        public static void CreateItemFromPrototype(
            GameState gs,
            uint clientId, 
            int level,
            Item equipment,
            Func<Item, ItemPerks> getPerksFunc) {
            var client = gs.RuleBook[clientId];
            var itemType = ItemUtils.FindItemType(gs.RuleBook, equipment.Type.Value);
            var itemEnt = gs.RuleBook.CreateEntity();
            itemEnt.AddItemInstance(
                client,
                gs.RuleBook[itemType],
                level,
                equipment.Visuals.Icon.Id,
                equipment.Rarity.Value,
                equipment.Power.Value,
                getPerksFunc.Invoke(equipment));
            // The first view component is added to the item entity itself, and each later one gets
            // a new entity: three components use the item entity plus two new ones.
            Entity viewCompEnt = itemEnt;
            foreach (Item.Types.Visuals.Types.View.Types.Component viewComponent in equipment.Visuals.View.Components) {
                viewCompEnt = viewCompEnt ?? gs.RuleBook.CreateEntity();
                viewCompEnt.AddItemViewComponent(
                    itemEnt,
                    viewComponent.Id.Value,
                    viewComponent.Model.Id);
                viewCompEnt = null;
            }
            GrpcStatsConverter.ConvertStats(equipment.Stats.Stats_, gs, itemEnt.Id,
                StatModifier.Stage.EquipmentInstance);
        }

        /// <summary>
        /// An item with PowershotEnabled 1 and SlowEffectEnabled 0 yields just Powershot; with none
        /// of these stats the result is 0.
        /// </summary>
        private ItemPerks GetPerks(Item item) {
            var bits = (ItemPerks)0;
            foreach (var perk in _perksBits.Keys) {
                if (StatEnabled(perk, item)) {
                    bits |= _perksBits[perk];
                }
            }

            return bits;
        }

        /// <summary>
        /// A missing stat and a stat with value 0 both count as off; with duplicate ids, the first
        /// one decides.
        /// </summary>
        private static bool StatEnabled(string statId, Item item) {
            Stat statConfigParam = item.Stats.Stats_.FirstOrDefault(i => i.Id.Value == statId);
            return statConfigParam != null && statConfigParam.Value != 0;
        }

        void ITickable.Tick() {
            // The tick number and delta from Update are discarded here.
            if (!_loop.Finished()) {
                _loop.Update(out int tickNum, out int dt);
            }
        }
    }
}
