/*
 * Hands out shooting views grouped by owner id and weapon id, creating them through the factory on
 * demand and keeping every one it creates. Single-shot weapons get an idle view from their group
 * or a new one, so overlapping shots play on separate views. Other shot types share one view per
 * group. GetOwnerId walks the same groups backwards, from a view to its owner.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Providers
{
  public sealed class ShootingViewProvider : IShootingViewProvider
  {
    private readonly IShootingViewFactory _shootingViewFactory;
    /// <summary>
    /// Groups are searched linearly, and a group, once added, is never removed.
    /// </summary>
    private readonly List<KeyValuePair> _views = new List<KeyValuePair>();

    public ShootingViewProvider(IShootingViewFactory shootingViewFactory)
    {
      _shootingViewFactory = shootingViewFactory;
    }

    public IShootingView GetShootingView(uint ownerId, string weaponId)
    {
      Key key = Key.Make(ownerId, weaponId);
      List<IShootingView> views = GetViews(key);

      IShootingView shootingView;
      ShotType shotType = _shootingViewFactory.GetShotType(weaponId);
      if (shotType == ShotType.SingleShot)
      {
        // Example: a second shot while the first view still plays creates a second view in the
        // group; a third shot after both finish reuses the first one.
        shootingView = views.Find(r => !r.IsPlaying()) ?? AddView(views, weaponId);
      }
      else
      {
        if (views.Count == 0)
          AddView(views, weaponId);
        
        // Weapons that are not single-shot always use the first view, which is created on the
        // first request.
        shootingView = views[0];
      }
      
      return shootingView;
    }

    public ShotType GetShotType(string weaponId) => _shootingViewFactory.GetShotType(weaponId);

    public uint GetOwnerId(IShootingView view)
    {
      for (var i = 0; i < _views.Count; i++)
      {
        KeyValuePair viewList = _views[i];
        // Filtering by weapon id first skips other weapons' groups before the reference scan.
        if (viewList.Key.WeaponId != view.WeaponId)
          continue;

        List<IShootingView> views = viewList.Value;
        for (var j = 0; j < views.Count; j++)
        {
          if (ReferenceEquals(views[j], view))
            return viewList.Key.OwnerId;
        }
      }

      // A view this provider did not create ends in an exception here rather than a default id.
      throw new System.NullReferenceException("Not found view in the list");
    }

    private List<IShootingView> GetViews(Key key)
    {
      for (int i = 0; i < _views.Count; i++)
      {
        KeyValuePair viewList = _views[i];
        if (viewList.Key.OwnerId == key.OwnerId && viewList.Key.WeaponId == key.WeaponId)
        {
          return viewList.Value;
        }
      }


      var newViewList = new KeyValuePair {Key = key, Value = new List<IShootingView>()};
      _views.Add(newViewList);
      return newViewList.Value;
    }

    private IShootingView AddView(List<IShootingView> views, string weaponId)
    {
      IShootingView view = _shootingViewFactory.CreateShootingView(weaponId);
      views.Add(view);
      return view;
    }

    private struct Key
    {
      public uint OwnerId;
      public string WeaponId;

      public static Key Make(uint ownerId, string weaponId)
      {
        return new Key {OwnerId = ownerId, WeaponId = weaponId};
      }
    }

    private struct KeyValuePair
    {
      public Key Key;
      public List<IShootingView> Value;
    }
  }
}
