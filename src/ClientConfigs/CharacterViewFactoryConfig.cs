/*
 * Holds the character view prefab as a string set in the inspector and exposed read-only. It is
 * stored as a string rather than as an object reference.
 */
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Models;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "CharacterViewFactoryConfig",
                   menuName = "Configs/Character view factory config")]
  public sealed class CharacterViewFactoryConfig : ScriptableObject
  {
    [SerializeField] private string _characterViewPrefab;

    public string CharacterViewPrefab
    {
      get { return _characterViewPrefab; }
    }
  }
}
