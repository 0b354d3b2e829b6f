/*
 * Declares an empty class with no members or behavior.
 */
namespace Aftermath.Common.WorldState.Shooting
{
	public class WeaponShootingSystem
	{
	}
}
