using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views.DamageViews;
using Aftermath.Client.Presentation.ViewModels.KillLog;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Common.Match;
using Xunit;
using Zenject;
using Application = UnityEngine.Application;
using LogType = UnityEngine.LogType;
using Object = UnityEngine.Object;

namespace Tests.Host
{
    /// <summary>
    /// A local match through the host program, the player holding the right stick from the input file: the aim reaches
    /// the client's prediction (aiming, the assisted target, the shot) and the local simulation it sends its input to.
    /// </summary>
    public sealed class MatchPlayHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();

        private readonly List<string> _exceptions = new List<string>();

        public MatchPlayHostTests()
        {
            Application.logMessageReceived += OnLog;
        }

        private void OnLog(string message, string trace, LogType type)
        {
            if (type == LogType.Exception) _exceptions.Add(message);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            _host.Dispose();
        }

        [Fact]
        public void TheRightStickShootsTheAssistedEnemyAndThrowsTheGrenade()
        {
            var output = new StringWriter();
            var ammoTexts = new List<string> { "" };
            int damage = 0;
            bool shown = false, newOutdated = false;
            var newest = new List<IKillLogMsgViewModel> { null };
            bool grenadeThrown = false;

            // Then the grenade: taken, aimed, and the stick let go of while it still points.
            var screen = _host.Run(output, HostSession.FirstStartThen("1 MainWindow.FindMatch", "1 HudScreen.RightJoyistickDirection=1,0",
                "1300 HudScreen.RightJoyistickDirection=0,0", "1320 HudScreen.WeaponPanel.GrenadeViewModel.OnTap",
                "1360 HudScreen.RightJoyistickDirection=0.8,0", "1400 HudScreen.OnRightJoystickReleased",
                "1420 HudScreen.RightJoyistickDirection=0,0"), s =>
            {
                var hud = HostSession.OpenViewModel<HudScreen>();
                var match = Object.FindObjectsOfType<SceneContext>().FirstOrDefault(c => c.Container.HasBinding<GameLogic>());
                if (hud == null || match == null) return false;
                string ammo = hud.WeaponPanel.PrimaryWeaponInfo.WeaponAmmoText;
                if (ammo != null && ammo != ammoTexts.Last()) ammoTexts.Add(ammo);
                // What the player's weapons did to others in the simulation the client plays against.
                var state = match.Container.Resolve<GameLogic>().GameState;
                uint player = match.Container.Resolve<IPlayerAvatarIdService>().Get();
                damage = state.WorldState.Weapon.Where(w => w.Value.Owner.Id == player)
                    .Select(w => state.Score.WeaponUsage[w.Key]).Where(u => u != null).Sum(u => u.DamageInflicted);
                shown |= Object.FindObjectsOfType<DamageNumberView>().Length > 0;
                // Each kill log message comes in at the top; past the fourth, the log's view models come back from its pool.
                var top = hud.KillLogViewModel.KillLogMsgViewModels.FirstOrDefault();
                if (top != null && top != newest.Last())
                {
                    newest.Add(top);
                    newOutdated |= top.Outdated;
                }
                // A thrown grenade's cooldown runs on after the release; a cancelled throw's goes back to 0 within a few frames.
                grenadeThrown |= s.Frames > 1480 && hud.WeaponPanel.GrenadeViewModel.CurrentCooldown > 0;
                return damage > 0 && ammoTexts.Count > 2 && shown && newest.Count > 5 && grenadeThrown;
            }, 2400, true);

            Assert.True(screen.Frames < 2400, "the stick shot nothing or threw no grenade: ammo " + string.Join(" ", ammoTexts) + ", damage " + damage
                + ", kill log messages " + (newest.Count - 1) + ", grenade thrown " + grenadeThrown);
            Assert.Equal("20/60", ammoTexts[1]);
            Assert.StartsWith("19/", ammoTexts[2]);
            Assert.True(damage > 0);
            // The damage number over the enemy shows: its data and animations come through the prefab and its copy.
            Assert.True(_exceptions.Count == 0, string.Join("\n", _exceptions));
            // A new message stays until a newer one pushes it out; it is not outdated as it comes in (it would hide at once).
            Assert.False(newOutdated);
        }
    }
}
