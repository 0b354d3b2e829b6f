/*
 * Feeds the kill log and the local player's death info from world state kills. On the first Create
 * it fills KillLogModel with an empty message list, a Player table for each rulebook client tagged
 * Local, Teammate or Opponent, and a cleared first-blood flag. Each Update scans the Kill
 * collection for ids above the highest already handled and turns each into a KillMsg, plus at most
 * one FirstBloodMsg per model. New messages are appended to both the model and the kill log view
 * model, and the local player's death goes to the kill info view model. Destroy and Dispose do
 * nothing.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models.KillLog;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.Presentation.ViewModels.KillLog;
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;
using Aftermath.Common.WorldState;
using JetBrains.Annotations;

namespace Aftermath.Client.GamePlay.Presentation.KillLog
{
    public sealed class KillLogPresenter : IEntityPresenter, IDisposable
    {
        private readonly KillLogModel _killLogModel;
        private readonly IPlayerAvatarIdService _playerAvatarIdService;
        private readonly KillInfoViewModel _killInfoViewModel;
        private readonly KillLogViewModel _killLogViewModel;

        /// <summary>
        /// Makes Create's setup run once per presenter.
        /// </summary>
        private bool _killLogModelInitialized;
        /// <summary>
        /// Highest kill id handled so far. Ids at or below it are skipped, so only growing ids are
        /// seen. It starts at 0, so a kill with id 0 never appears.
        /// </summary>
        private uint _lastKillId;

        /// <summary>
        /// Reused buffer of one Update's new messages, cleared at the start of each Update. The
        /// view model receives this same list instance.
        /// </summary>
        private readonly List<KillLogMsg> _messages = new List<KillLogMsg>();

        public KillLogPresenter([NotNull] KillLogModel killLogModel,
                                [NotNull] IPlayerAvatarIdService playerAvatarIdService,
                                [NotNull] KillInfoViewModel killInfoViewModel,
                                [NotNull] KillLogViewModel killLogViewModel)
        {
            _killLogModel = killLogModel;
            _playerAvatarIdService = playerAvatarIdService;
            _killInfoViewModel = killInfoViewModel;
            _killLogViewModel = killLogViewModel;
        }

        private void Create(GameState gameState)
        {
            if (_killLogModelInitialized) return;

            Initialize(gameState);
            _killLogModelInitialized = true;
        }

        private void Update(GameState gameState)
        {
            // Kept in a local so every kill is compared against the threshold from the start of
            // this pass, whatever order the dictionary enumerates in.
            var lastKillId = _lastKillId;
            KillMsg localPlayerKillMsg = null;
            _messages.Clear();
            foreach (var kv in gameState.WorldState.Kill)
            {
                var killId = kv.Key;
                if (killId <= _lastKillId) continue;

                var kill = kv.Value;
                AddMsgToKillLog(kill, gameState, _messages, ref localPlayerKillMsg);
                lastKillId = Math.Max(lastKillId, killId);
            }

            _lastKillId = lastKillId;

            if (_messages.Count != 0)
            {
                _killLogViewModel.Append(_messages);
            }
            // If the local player died more than once in a pass, the last such kill enumerated is
            // the one shown.
            if (localPlayerKillMsg != null)
            {
                _killInfoViewModel.UpdateModel(localPlayerKillMsg);
            }
        }

        private void AddMsgToKillLog(Kill kill, GameState gameState, List<KillLogMsg> messages, ref KillMsg localPlayerKillMsg)
        {
            // An entity without an avatar maps to null. One with an avatar must have its Id as a
            // key in the Players table built in Initialize.
            var source = kill.Source.Avatar != null
                ? _killLogModel.Players[kill.Source.Id]
                : null;
            var target = kill.Target.Avatar != null
                ? _killLogModel.Players[kill.Target.Id]
                : null;

            // Kills without a target avatar produce no message.
            if (target == null) return;

            var damageSource = GetDamageSource(kill, gameState);
            var killMsg = new KillMsg
                          {
                              Source = source,
                              Target = target,
                              DamageSource = damageSource,
                              Time = gameState.Time
                          };
            _killLogModel.Messages.Add(killMsg);
            messages.Add(killMsg);

            // The victim is compared with the avatar id service's id, the same id used as the
            // local client key in GetPlayes.
            if (target.Id == _playerAvatarIdService.Get())
            {
                localPlayerKillMsg = killMsg;
            }

            var isFirstBlood = _killLogModel.FirstBlood;
            // First blood goes to the first kill whose source exists, differs from the victim, and
            // is on another team. Self-kills, team kills and sourceless kills leave the flag unset
            // for a later kill.
            if (isFirstBlood) return;

            if (source == null) return;
            if (source.Id == target.Id) return;
            if (source.TeamId == target.TeamId) return;

            var firstBloodMsg = new FirstBloodMsg() { Source = source, Time = gameState.Time };
            _killLogModel.Messages.Add(firstBloodMsg);
            messages.Add(firstBloodMsg);

            _killLogModel.FirstBlood = true;
        }

        private DamageSource GetDamageSource(Kill kill, GameState gameState)
        {
            // The grenade flag is checked before everything else.
            if (kill.Grenade)
            {
                return new Grenade();
            }

            var source = kill.Source;
            var medium = kill.Medium;

            // Kills through a medium, or without a source avatar, are shown as Barrel.
            if (medium != null || source.Avatar == null)
            {
                return new Barrel();
            }

            var viewId = string.Empty;
            var itemInstanceId = kill.WeaponInstanceId;
            // Linear scan for the weapon's view component named "body". If none matches, ViewId
            // stays empty.
            foreach (var kv in gameState.RuleBook.ItemViewComponent)
            {
                var itemViewComponent = kv.Value;
                if (itemViewComponent.ItemInstance.Id == itemInstanceId && itemViewComponent.Name == "body")
                {
                    viewId = itemViewComponent.Model;
                    break;
                }
            }

            // The rulebook ItemInstance entry for the kill's weapon instance id supplies the
            // stats.
            var itemInstance = gameState.RuleBook.ItemInstance[itemInstanceId];

            return new Weapon
            {
                ViewId = viewId,
                Rarity = itemInstance.Rarity,
                Level = itemInstance.Level,
                Power = itemInstance.Power,
                Perks = itemInstance.Perks
            };
        }

        private void Initialize(GameState gameState)
        {
            _killLogModel.Messages = new List<KillLogMsg>();
            _killLogModel.Players = GetPlayes(gameState);
            _killLogModel.FirstBlood = false;
        }

        private Dictionary<uint, Player> GetPlayes(GameState gameState)
        {
            var clients = gameState.RuleBook.Client;
            var localPlayerId = _playerAvatarIdService.Get();
            // The local player's team, used to tag every other client as Teammate or Opponent.
            var localPlayerTeamId = clients[localPlayerId].Team.Id;

            var end = new Dictionary<uint, Player>();
            foreach (var kv in clients)
            {
                var playerId = kv.Key;
                var name = kv.Value.Name;
                var className = kv.Value.ClassName;
                var teamId = gameState.RuleBook.Client[playerId].Team.Id;
                var isLocalPlayer = playerId == localPlayerId;
                var playerStatus = PlayerStatus.Local;
                if (!isLocalPlayer)
                {
                    playerStatus = teamId != localPlayerTeamId ? PlayerStatus.Opponent : PlayerStatus.Teammate;
                }

                end[playerId] = new Player() { Id = playerId, TeamId = teamId, Name = name, ClassName = className, Status = playerStatus };
            }

            return end;
        }

        private void Dispose()
        {
        }

        /// <summary>
        /// The interface methods unwrap ProcessedState and forward to the private overloads.
        /// </summary>
        void IEntityPresenter.Create(ProcessedGameStateData stateData)
        {
            Create(stateData.ProcessedState);
        }

        void IEntityPresenter.Update(ProcessedGameStateData stateData)
        {
            Update(stateData.ProcessedState);
        }

        void IEntityPresenter.Destroy(ProcessedGameStateData stateData)
        {
        }

        void IDisposable.Dispose()
        {
            Dispose();
        }
    }
}
