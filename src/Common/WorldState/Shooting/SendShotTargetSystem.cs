using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState.Shooting
{
	/// <summary>
	/// Copies the client's current aim target into a shot fired this tick.
	/// </summary>
	public sealed class SendShotTargetSystem:ExecutableSystem
	{
		private int _lastTime;
		public override void Execute(GameState gs)
		{
		}

		public override void Execute(GameState gs, uint avatarId)
		{
			CurrentWeapon currentWeapon = gs.WorldState.CurrentWeapon[avatarId];
			if (currentWeapon == null)
			{
				return;
			}

			Shot shot = gs.WorldState.Shot[currentWeapon.Weapon.Id];
			// _lastTime records the last tick in which a shot target was copied; each avatar's
			// shot is handled even when Execute is called for several avatars.
			if (shot != null && shot.ShotTime == gs.Time)
			{
				_lastTime = gs.Time;
				CurrentTarget currentTarget = gs.WorldState.CurrentTarget[avatarId];
				shot.Target = currentTarget != null ? currentTarget.Target : null;
			}
		}
	}
}
