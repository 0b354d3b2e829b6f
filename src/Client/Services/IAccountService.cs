/*
 * Account and character calls that report through success or failure callbacks instead of return
 * values; most of the success callbacks receive a SessionModel.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Models;

namespace Aftermath.Client.Services {
    public interface IAccountService {
        void GetAccount(Action<SessionModel> onSuccess, Action onFailure);
        /// <summary>
        /// Only this failure callback carries data, a collection of strings; the others take no
        /// argument.
        /// </summary>
        void SetPlayerName(string playerName, Action<SessionModel> onSuccess, Action<ICollection<string>> onFailure);
        void CreateCharacter(string characterClassId, Action<SessionModel> onSuccess, Action onFailure);
        void SetActiveCharacter(Character character, Action<SessionModel> onSuccess, Action onFailure);
        void GetCharacterSlots(Action<ICollection<CharacterSlot>> onSuccess, Action onFailure);
        void GetCreatableClasses(Action<ICollection<CharacterClassId>> onSuccess, Action onFailure);
        /// <summary>
        /// Success receives both the SessionModel and a DropResult.
        /// </summary>
        void OpenLootBox(int characterId, string lootBoxId, Action<SessionModel, DropResult> onSuccess, Action onFailure);
        void AcknowledgeRankChanges(int characterId, Action<SessionModel> onSuccess, Action onFailure);
        /// <summary>
        /// The only call whose success callback takes no arguments.
        /// </summary>
        void AcknowledgeLevelUp(Character character, int levelSeen, Action onSuccess, Action onFailure);
    }
}
