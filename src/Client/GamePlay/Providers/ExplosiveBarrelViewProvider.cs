/*
 * Maps ground-plane positions to the explosive barrel views present in the scene at construction.
 * Each barrel's starting world x and z become a Vector2 key. Get returns the first barrel whose
 * key lies within 0.01 of the requested point, or throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Views.ExplosiveBarrels;
using Aftermath.Common.Utils;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Providers
{
    public class ExplosiveBarrelViewProvider : IProvider<Vector2, ExplosiveBarrelView>
    {
        private readonly List<KeyValuePair<Vector2,ExplosiveBarrelView>> _startBarrelsPositions =
            new List<KeyValuePair<Vector2, ExplosiveBarrelView>>();

        public ExplosiveBarrelViewProvider()
        {
            var barrels = UnityEngine.Object.FindObjectsOfType<ExplosiveBarrelView>();
            for (int i = 0; i < barrels.Length; i++)
            {
                // Reads the view's own Transform property. World z becomes the key's y, so lookups
                // use (x, z) coordinates.
                Vector3 position = barrels[i].Transform.position;
                _startBarrelsPositions.Add(new KeyValuePair<Vector2, ExplosiveBarrelView>(new Vector2(position.x, position.z), barrels[i]));
            }
        }

        public ExplosiveBarrelView Get(Vector2 position)
        {
            for (int i = 0; i < _startBarrelsPositions.Count; i++)
            {
                // The first entry within 0.01 wins. For example, two barrels stored 0.005 apart
                // would both match, and only the one found earlier in the list is returned.
                if (Vector2.Distance(_startBarrelsPositions[i].Key, position) < 0.01f)
                {
                    return _startBarrelsPositions[i].Value;
                }
            }

            throw new KeyNotFoundException($"Not found barrel in position {position}");

        }
    }
}
