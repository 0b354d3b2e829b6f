/*
 * Adds a DictionaryToString extension on IDictionary that forwards to Photon's
 * SupportClass.DictionaryToString, with its second argument set to true.
 */
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Aftermath.Client.Core.Utilities
{
    public static class Utilities
    {
        public static string DictionaryToString(this IDictionary dictionary) 
        {
            return SupportClass.DictionaryToString(dictionary, true);
        }
    }
}
