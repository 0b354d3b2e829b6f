/*
 * Unity-side shooting effect for one weapon. It exposes shot type, target, shot time, weapon
 * entity and owner info, and is driven by play, stop, hard stop, particle restart, progress and
 * per-sub-effect placement calls.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public interface IShootingView : IEntityView
    {
        ShotType ShotType { get; }
        string WeaponId { get; }
        Transform CurrentTarget { get; }
        int ShotTime { get; set; }
        uint WeaponEntityId { get; set; }
        bool Aoe { get; }
        bool IsOwnerPlayer { get; set; }

        void InitLayer(bool isAlly);
        void Play();
        void Stop();
        bool IsPlaying();
        void SetPositionAndRotation(ShootingSubEffectId id, Vector3 p, Quaternion r);
        void SetTarget(Transform target);
        void HardStop();
        void RestartParticles();
        void SetProgress(float progress);
    }
}
