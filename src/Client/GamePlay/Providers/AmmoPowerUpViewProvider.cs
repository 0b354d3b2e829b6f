/*
 * Maps ground-plane positions to the ammo power-up views present in the scene when the provider is
 * constructed. The constructor records each view's world x and z as a Vector2 key. Get scans that
 * list in order and returns the first view whose key lies within 0.01 of the requested point,
 * throwing KeyNotFoundException when none does.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Utils;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Providers
{
    public sealed class AmmoPowerUpViewProvider : IProvider<Vector2, AmmoPowerUpView>
    {
        private readonly List<KeyValuePair<Vector2, AmmoPowerUpView>> _startAmmoPosition =
            new List<KeyValuePair<Vector2, AmmoPowerUpView>>();

        public AmmoPowerUpViewProvider()
        {
            AmmoPowerUpView[] powerUp = UnityEngine.Object.FindObjectsOfType<AmmoPowerUpView>();
            for (int i = 0; i < powerUp.Length; i++)
            {
                Vector3 position = powerUp[i].transform.position;
                // World z is stored as the key's y, so callers must pass (x, z), not (x, y).
                // Positions are captured once here, so a view that moves later is still found by
                // its starting point.
                _startAmmoPosition.Add(new KeyValuePair<Vector2, AmmoPowerUpView>(new Vector2(position.x, position.z), powerUp[i]));
            }
        }

        public AmmoPowerUpView Get(Vector2 position)
        {
            for (int i = 0; i < _startAmmoPosition.Count; i++)
            {
                KeyValuePair<Vector2, AmmoPowerUpView> pair =
                    _startAmmoPosition[i];
                // Uses a distance tolerance instead of exact float equality. For example, a query
                // of (3.004, 5) matches a view stored at (3, 5), because the distance 0.004 is
                // under 0.01.
                if (Vector2.Distance(pair.Key, position) < 0.01f)
                {
                    return pair.Value;
                }
            }

            throw new KeyNotFoundException($"Not found barrel in position {position}");
        }
    }
}
