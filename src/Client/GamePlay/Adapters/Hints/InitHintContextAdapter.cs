/*
 * Builds the shared hint context at the start of a match from persisted hint statistics and the
 * current game state. Adapt replaces the Appearance, Disappearance, Mastery and Helper models on
 * the injected IHintContext and returns that same instance. The update adapters that share this
 * instance dereference these models, so they depend on this adapter having run first.
 */
using Aftermath.Client.Adapters;
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Common;
using Aftermath.Common.WorldState;
using Aftermath.Common.Extensions;
using System.Collections.Generic;

namespace Aftermath.Client.GamePlay.Adapters.Hints
{
    public class InitHintContextAdapter : IAdapter<IHintContext, StorageHintData, GameState>
    {
        private readonly IPlayerAvatarIdService _avatarIdProvider;
        private readonly IHintContext _hintContext;

        public InitHintContextAdapter(
            IPlayerAvatarIdService avatarIdProvider,
            IHintContext hintContext)
        {
            _avatarIdProvider = avatarIdProvider;
            _hintContext = hintContext;
        }
        
        public IHintContext Adapt(StorageHintData storageData, GameState gs)
        {
            var avatarId = _avatarIdProvider.Get();
            
            var matchId = 1u;
            // Reads the match config with id 1 and multiplies its countdown seconds by 30, e.g. 5
            // seconds gives 150.
            var matchConfigCountdownTicks = gs.RuleBook.MatchConfig[matchId].CountdownSeconds * 30;
            var avatarClientInfo = gs.RuleBook.Client[avatarId];
            var avatarClass = avatarClientInfo.ClassName;
                
            _hintContext.AppearanceHintsStateModel = new AppearanceHintsStateModel(storageData.MatchesPlayedByClass, avatarClass, matchConfigCountdownTicks);
            _hintContext.DisappearanceHintsStateModel = new DisappearanceHintsStateModel();

            // Copies the per-weapon shot counts into a list of pairs for the mastery model.
            var maxUsageWeaponType = new List<KeyValuePair<string, int>>();
            foreach (var weaponTypeKeyValue in storageData.CountShotsByWeaponType)
            {
                maxUsageWeaponType.Add(weaponTypeKeyValue);
            }

            // ShownHintTimes is copied into a new dictionary, so changes the mastery model makes
            // to it do not write back into storageData; the counters are copied by value.
            _hintContext.MasteryHintsStateModel = new MasteryHintsStateModel(
                new Dictionary<string, int>(storageData.ShownHintTimes),
                maxUsageWeaponType)
            {
                CountAmmoCollected = storageData.CountAmmoCollected,
                CountDestroyedBarrels = storageData.CountDestroyedBarrels,
                CountThrownGrenade = storageData.CountThrownGrenade,
                CountStayedInBarrier = storageData.CountStayedInBarrier,
                CountStayedInHealingPassiveZone = storageData.CountStayedInHealingPassiveZone,
                CountStayedInHealingPool = storageData.CountStayedInHealingPool
            };
            
            // All four lists start empty; the loops below fill allies, enemies and weapons, while
            // AppliedKills stays empty here.
            _hintContext.HelperHintsModel = new HelperHintsModel()
            {
                AllyIds = new List<uint>(),
                EnemyIds = new List<uint>(),
                WeaponIds = new List<uint>(),
                AppliedKills = new List<uint>()
            };

            // Every avatar except the player's own goes into exactly one list: allies when
            // AreFriendly holds, enemies otherwise.
            foreach (var avatarPair in gs.WorldState.Avatar)
            {
                if (avatarId == avatarPair.Key)
                {
                    continue;
                }

                if (gs.AreFriendly(avatarId, avatarPair.Key))
                {
                    _hintContext.HelperHintsModel.AllyIds.Add(avatarPair.Key);
                }
                else
                {
                    _hintContext.HelperHintsModel.EnemyIds.Add(avatarPair.Key);
                }
            }

            // Keeps only the weapons whose owner is the player's avatar.
            foreach (var weaponPair in gs.WorldState.Weapon)
            {
                if (weaponPair.Value.Owner.Id == avatarId)
                {
                    _hintContext.HelperHintsModel.WeaponIds.Add(weaponPair.Key);
                }
            }

            return _hintContext;
        }
    }
}
