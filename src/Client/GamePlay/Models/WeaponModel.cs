/*
 * Holds state for one weapon as public fields with no logic: icon id, active and hidden flags,
 * clip and reserve ammo, reload and damage progress, and two charge flags.
 */
namespace Aftermath.Client.GamePlay.Models
{
    public sealed class WeaponModel
    {
        public string WeaponIconId;
        public bool IsActive;
        public bool IsHiden;
        public int AmmoInClip;
        public int ClipSize;
        public int AmmoInReserve;
        public float ReloadProgress;
        public bool IsDefault;
        public float DamageProgress;
        public bool Powershot;
        public bool DamageCharge;
    }
}
