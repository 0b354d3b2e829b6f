/*
 * For a shot fired by the avatar's current weapon on this tick, copies the avatar's CurrentTarget,
 * or null when it has none, into Shot.Target, which ShotTargetSelectionSystem then treats as the
 * preset single target.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState.Shooting
{
	public sealed class SendShotTargetSystem:ExecutableSystem
	{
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
			if (shot != null && shot.ShotTime == gs.Time)
			{
				CurrentTarget currentTarget = gs.WorldState.CurrentTarget[avatarId];
				shot.Target = currentTarget != null ? currentTarget.Target : null;
			}
		}
	}
}
