/*
 * Holds the full hint list, the world hints currently shown, and at most one shown UI hint.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Models.Hints
{
    public class HintGameStateModel
    {
        /// <summary>
        /// Copies the stored hints into a new list, so adding or removing hints here leaves
        /// storageHintData.Hints unchanged; a null Hints collection makes the List constructor
        /// throw.
        /// </summary>
        public HintGameStateModel(StorageHintData storageHintData)
        {
            Hints = new List<IHint>(storageHintData.Hints);
            ShowingWorldHints = new List<IHint>();
        }

        public List<IHint> Hints { get; private set; }
        public List<IHint> ShowingWorldHints { get; private set; }
        public IHint ShowingUiHint;
    }
}
