/*
 * Describes one character class for the client: ids, name, description, icons, colors, grenade
 * visuals, a sort order and sound events. It is a plain serializable class rather than an asset,
 * so instances live inside another asset, such as the CharacterDescription list in ClientConfig.
 */
using System;
using Aftermath.Client.GamePlay.Views;
using UnityEngine;
using UnityEngine.Serialization;
using SFB = FMODUnity.StudioEventEmitter;

namespace Aftermath.ClientConfigs
{
    [Serializable]
    public sealed class CharacterClassConfig
    {
        public string UniqueId;
        public string Name;
        public Sprite Icon;
        public Sprite ClassSmallIcon;
        public Sprite ClassBigIcon;
        public Color ClassPrimaryColor;
        public Color ClassSecondaryColor;
        public string Description;
        public Sprite GrenadeIcon;
        public Color GrenadeColor;
        public GrenadeView GrenadeGameplayView;
        public Sprite Background;
        public int Order;
        /// <summary>
        /// FMOD's EventRef attribute makes the inspector offer event paths for these strings.
        /// </summary>
        [FMODUnity.EventRef]
        public string WalkSound;
        [FMODUnity.EventRef]
        public string RunSound;
        [FMODUnity.EventRef]
        public string MakeKillSound;      
    }
}
