/*
 * Serializable holder for one player's class unique id.
 */
using System;

namespace Aftermath.Client.Models
{
    [Serializable]
    public sealed class PlayerModel
    {
        public string ClassUniqueId;
    }
}
