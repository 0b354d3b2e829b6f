/*
 * Resolves hit effects in two steps. The table maps a hittable type to a ShootingHitRow. That row
 * holds its own array of weapon-keyed hits, each with a high quality, a low quality and a sound
 * effect.
 */
using System;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.Shots;
using Aftermath.Client.Views.Effects;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "ShootingHitsConfig", menuName = "Configs/Shooting Hits Config")]
  public class ShootingHitsConfig : Table<ShootingHitRow, HittableType>
  {
    public ShootingHit GetHit(string weaponId, HittableType hittable)
    {
      return Fetch(hittable).Fetch(weaponId);
    }
  }

  [Serializable]
  public class ShootingHitRow : Row<HittableType>
  {
    /// <summary>
    /// This array belongs to the row and is separate from the outer table's rows.
    /// </summary>
    [SerializeField] private ShootingHit[] _rows;

    /// <summary>
    /// Throws ArgumentException naming this row's type and the missing key. An unconfigured weapon
    /// on a hittable type that has a row therefore fails with a clear message.
    /// </summary>
    public ShootingHit Fetch(string key)
    {
      var result = TryFetch(key);
      if (result != null)
      {
        return result;
      }

      throw new ArgumentException(string.Format("config ['{0}']: key '{1}' not found", GetType().Name, key));
    }

    /// <summary>
    /// A linear scan over this row's own _rows. The first matching key wins when keys repeat, and
    /// null means the key is absent.
    /// </summary>
    protected ShootingHit TryFetch(string key)
    {
      for (var i = 0; i < _rows.Length; i++)
      {
        if (_rows[i].Key == key)
        {
          return _rows[i];
        }
      }

      return null;
    }
  }

  [Serializable]
  public class ShootingHit : Row<string>
  {
    public Effect HightQualityEffect;
    public Effect LowQualityEffect;
    public Effect SoundEffect;
  }
}
