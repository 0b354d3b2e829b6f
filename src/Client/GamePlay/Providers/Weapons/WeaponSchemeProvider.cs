/*
 * Memoizes weapon schemes by weapon id and builds each one through the factory on the first
 * request.
 */
using System.Collections.Generic;
using Aftermath.Client.Views.UI.Components.Weapons;
using Aftermath.Common;
using Aftermath.Common.Utils;
using Zenject;

namespace Aftermath.Client.GamePlay.Providers.Weapons
{
  public sealed class WeaponSchemeProvider : IProvider<WeaponScheme, uint, GameState>
  {
    private readonly IFactory<uint, GameState, WeaponScheme> _weaponSchemeFactory;
    private readonly Dictionary<uint, WeaponScheme> _weaponIdToSchemeCache = new Dictionary<uint, WeaponScheme>();

    public WeaponSchemeProvider(IFactory<uint, GameState, WeaponScheme> weaponSchemeFactory)
    {
      _weaponSchemeFactory = weaponSchemeFactory;
    }

    public WeaponScheme Get(uint weaponId, GameState gs)
    {
      // Once cached, a scheme is returned even if the passed game state differs from the one it
      // was built from, and entries are never removed.
      if (_weaponIdToSchemeCache.TryGetValue(weaponId, out WeaponScheme scheme))
      {
        return scheme;
      }
  
      scheme = _weaponSchemeFactory.Create(weaponId, gs);
      
      _weaponIdToSchemeCache.Add(weaponId, scheme);
      return scheme;
    }
  }
}
