/*
 * Sends account and character requests to the server and folds the replies into one injected
 * SessionModel. Each interface method builds a ClientToServer envelope with a single request field
 * and passes it to the proto REST service with a callback. In that callback, a non-null Success
 * goes to the matching handler and anything else goes to OnRequestFailure. Handlers update the
 * session model and then hand that same instance to onSuccess, so callers see changes made by
 * earlier requests. SetActiveCharacter can finish without any request when the character is
 * already active.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Models;
using Aftermath.Client.Services.Crashlytics;
using Aftermath.Client.Services.Network;

namespace Aftermath.Client.Services
{
  public sealed class AccountService : IAccountService
  {
    /// <summary>
    /// Every success handler writes into this model, and the onSuccess callbacks receive this same
    /// instance.
    /// </summary>
    private readonly SessionModel _sessionModel;
    private readonly IProtoRestService _restService;
    private readonly ICrashlyticsService _crashlyticsService;

    public AccountService(SessionModel sessionModel, IProtoRestService restService, ICrashlyticsService crashlyticsService)
    {
      _sessionModel = sessionModel;
      _restService = restService;
      _crashlyticsService = crashlyticsService;
    }

    private void OnGetAccountSuccess(Action<SessionModel> onSuccess, GetAccountResponse response)
    {
      // LastActiveCharacter can be null, as the check below shows; DailyGames is then set to null
      // instead of being built from a missing character.
      var date = response.LastActiveCharacter;
      _sessionModel.Character = date;
      // The null-conditional leaves PlayerName null when the reply has no account name, and the
      // Crashlytics user name is then left as it was.
      _sessionModel.PlayerName = response.AccountName?.Value;
      _sessionModel.PlayedGames = response.GrenadesState.PlayedGames;
      _sessionModel.GamesToUnlockGrenade = response.GrenadesState.PlayedGamesRequired;
      // Loot box data is wrapped in a new LootboxesInfo on each such reply, replacing the previous
      // one on the session.
      _sessionModel.Lootboxes = new LootboxesInfo { RawInfo = response.LootBoxes };
      _sessionModel.DailyGames = null != date
        ? new DailyGamesInfo { RawInfo = date.DailyGames }
        : null;

      if (_sessionModel.PlayerName != null)
      {
        _crashlyticsService.SetUserName(_sessionModel.PlayerName);
      }

      onSuccess.SafeInvoke(_sessionModel);
    }

    private void OnSetPlayerNameSuccess(Action<SessionModel> onSuccess, Action<ICollection<string>> onFailure,
      SetAccountNameResponse response)
    {
      // A successful reply still carries either an Accept or a Reject. Only Accept changes the
      // name, while Reject passes the server's violated rules to onFailure.
      if (response.Accept != null)
      {
        _sessionModel.PlayerName = response.Accept.Name;
        _crashlyticsService.SetUserName(_sessionModel.PlayerName);
        onSuccess.SafeInvoke(_sessionModel);
      } 
      else
      {
        onFailure.SafeInvoke(response.Reject.ValidationReason.ViolatedRules);
      }
    }

    private void OnCreateCharacterSuccess(Action<SessionModel> onSuccess, CreateCharacterResponse response)
    {
      _sessionModel.Character = response.Character;
      // Creating a character also makes it the session's character and rebuilds DailyGames from
      // it.
      _sessionModel.DailyGames = new DailyGamesInfo { RawInfo = response.Character.DailyGames };
      onSuccess.SafeInvoke(_sessionModel);
    }

    private void OnSetActiveCharacterSuccess(Action<SessionModel> onSuccess, Character character)
    {
      _sessionModel.Character = character;
      _sessionModel.DailyGames = new DailyGamesInfo { RawInfo = character.DailyGames };
      onSuccess.SafeInvoke(_sessionModel);
    }
    
    private void OnGetCharacterSlotsSuccess(Action<ICollection<CharacterSlot>> onSuccess,
      GetCharacterSlotsResponse response)
    {
      // Passes the server's slot collection straight through without touching the session model.
      onSuccess.SafeInvoke(response.Slots);
    }
    
    private void OnGetCreatableClassesSuccess(Action<ICollection<CharacterClassId>> onSuccess,
      GetCreatableClassesResponse response)
    {
      onSuccess.SafeInvoke(response.CreatableClasses);
    }

    private void OnOpenLootBoxSuccess(Action<SessionModel, DropResult> onSuccess, OpenLootBoxResponse response)
    {
      // Updates the inventory on the session's current character and the loot boxes, then returns
      // the drop alongside the session.
      _sessionModel.Character.InventoryDescription = response.InventoryDescription;
      _sessionModel.Lootboxes = new LootboxesInfo{ RawInfo = response.LootBoxes };
      onSuccess.SafeInvoke(_sessionModel, response.Drop);
    }

    private void OnRankChangesAcknowledgeSuccess(Action<SessionModel> onSuccess,
      RankChangesAcknowledgeResponse response)
    {
      _sessionModel.Lootboxes = new LootboxesInfo { RawInfo = response.LootBoxes };
      onSuccess.SafeInvoke(_sessionModel);
    }
    
    private void OnLevelUpAcknowledgeSuccess(Character character, Action onSuccess, LevelUpAcknowledgeResponse response)
    {
      _sessionModel.Lootboxes = new LootboxesInfo { RawInfo = response.LootBoxes };
      // Writes the reply's next level-up onto the character object the caller passed in, rather
      // than onto the session's character reference.
      character.LevelUp = response.NextLevelUp;
      onSuccess.SafeInvoke();
    }

    /// <summary>
    /// Shared failure path for every request; it ends by invoking the caller's onFailure.
    /// </summary>
    private void OnRequestFailure<T>(string message, Action onFailure)
    {
      onFailure.SafeInvoke();
    }

    void IAccountService.GetAccount(Action<SessionModel> onSuccess, Action onFailure)
    {
      _restService.Request(new ClientToServer
      {
        Request = new RequestEnvelope
        {
          GetAccount = new GetAccountRequest { }
        }
      }, serverToClient =>
      {
        // Success is checked first; otherwise the reply is read as an error carrying a server
        // error message.
        var response = serverToClient.Response;
        if (response.Success != null)
        {
          OnGetAccountSuccess(onSuccess, response.Success.GetAccount);
        }
        else
        {
          OnRequestFailure<GetAccountRequest>(response.Error.ServerError.Message, onFailure);
        }
      });
    }

    void IAccountService.SetPlayerName(string playerName, Action<SessionModel> onSuccess,
      Action<ICollection<string>> onFailure)
    {
      _restService.Request(new ClientToServer
      {
        Request = new RequestEnvelope
        {
          SetAccountName = new SetAccountNameRequest { Name = playerName }
        }
      }, serverToClient =>
      {
        var response = serverToClient.Response;
        if (response.Success != null)
        {
          OnSetPlayerNameSuccess(onSuccess, onFailure, response.Success.SetAccountName);
        }
        else
        {
          // Server errors reach onFailure with null, while name validation failures pass the rule
          // list, so a caller can tell the two apart.
          OnRequestFailure<SetAccountNameRequest>(response.Error.ServerError.Message, () =>
          {
            onFailure.SafeInvoke(null);
          });
        }
      });
    }

    void IAccountService.CreateCharacter(string characterClassId, Action<SessionModel> onSuccess, Action onFailure)
    {
      _restService.Request(new ClientToServer
      {
        Request = new RequestEnvelope
        {
          CreateCharacter = new CreateCharacterRequest
          {
            ClassId = new CharacterClassId
            {
              Value = characterClassId
            }
          }
        }
      }, serverToClient =>
      {
        var response = serverToClient.Response;
        if (response.Success != null)
        {
          OnCreateCharacterSuccess(onSuccess, response.Success.CreateCharacter);
        }
        else
        {
          OnRequestFailure<CreateCharacterRequest>(response.Error.ServerError.Message, onFailure);
        }
      });
    }

    void IAccountService.SetActiveCharacter(Character character, Action<SessionModel> onSuccess, Action onFailure)
    {
      var activeCharacter = _sessionModel.Character;
      // When the requested character is already active, the session is refreshed from the given
      // object and onSuccess runs without a request. With no active character, the lifted
      // comparison of null against an id is false, so the request is sent.
      if (activeCharacter?.Id.Value == character.Id.Value)
      {
        _sessionModel.Character = character;
        _sessionModel.DailyGames = new DailyGamesInfo {RawInfo = character.DailyGames};
        onSuccess.SafeInvoke(_sessionModel);
        return;
      }
      
      _restService.Request(new ClientToServer
      {
        Request = new RequestEnvelope
        {
          SetActiveCharacter = new SetActiveCharacterRequest
          {
            CharacterId = new CharacterId { Value = character.Id.Value }
          }
        }
      }, serverToClient =>
      {
        var response = serverToClient.Response;
        if (response.Success != null)
        {
          // The reply body is not read; the character passed in becomes active, and its daily
          // games are rebuilt.
          OnSetActiveCharacterSuccess(onSuccess, character);
        }
        else
        {
          OnRequestFailure<SetActiveCharacterRequest>(response.Error.ServerError.Message, onFailure);
        }
      });
    }

    void IAccountService.GetCharacterSlots(Action<ICollection<CharacterSlot>> onSuccess, Action onFailure)
    {
      _restService.Request(new ClientToServer
      {
        Request = new RequestEnvelope
        {
          GetCharacterSlots = new GetCharacterSlotsRequest { }
        }
      }, serverToClient =>
      {
        var response = serverToClient.Response;
        if (response.Success != null)
        {
          OnGetCharacterSlotsSuccess(onSuccess, response.Success.GetCharacterSlots);
        }
        else
        {
          OnRequestFailure<GetCharacterSlotsRequest>(response.Error.ServerError.Message, onFailure);
        }
      });
    }
    
    void IAccountService.GetCreatableClasses(Action<ICollection<CharacterClassId>> onSuccess, Action onFailure)
    {
      _restService.Request(new ClientToServer
      {
        Request = new RequestEnvelope
        {
          GetCreatableClasses = new GetCreatableClassesRequest() { }
        }
      }, serverToClient =>
      {
        var response = serverToClient.Response;
        if (response.Success != null)
        {
          OnGetCreatableClassesSuccess(onSuccess, response.Success.GetCreatableClasses);
        }
        else
        {
          OnRequestFailure<GetCreatableClassesRequest>(response.Error.ServerError.Message, onFailure);
        }
      });
    }

    void IAccountService.OpenLootBox(int characterId, string lootBoxId, Action<SessionModel, DropResult> onSuccess, Action onFailure)
    {
      _restService.Request(new ClientToServer
      {
        Request = new RequestEnvelope
        {
          OpenLootBox = new OpenLootBoxRequest
          {
            CharacterId = new CharacterId { Value = characterId },
            LootBoxId = new LootBoxId { Value = lootBoxId }
          }
        }
      }, serverToClient =>
      {
        var response = serverToClient.Response;
        if (response.Success != null)
        {
          OnOpenLootBoxSuccess(onSuccess, response.Success.OpenLootBox);
        }
        else
        {
          OnRequestFailure<OpenLootBoxRequest>(response.Error.ServerError.Message, onFailure);
        }
      });
    }

    void IAccountService.AcknowledgeRankChanges(int characterId, Action<SessionModel> onSuccess, Action onFailure)
    {
      _restService.Request(new ClientToServer
      {
        Request = new RequestEnvelope
        {
          RankChangesAcknowledge = new RankChangesAcknowledgeRequest
          {
            CharacterId = new CharacterId { Value = characterId }
          }
        }
      }, serverToClient =>
      {
        var response = serverToClient.Response;
        if (response.Success != null)
        {
          OnRankChangesAcknowledgeSuccess(onSuccess, response.Success.RankChangesAcknowledge);
        }
        else
        {
          OnRequestFailure<RankChangesAcknowledgeRequest>(response.Error.ServerError.Message, onFailure);
        }
      });
    }

    void IAccountService.AcknowledgeLevelUp(Character character, int levelSeen, Action onSuccess, Action onFailure)
    {
      _restService.Request(new ClientToServer
      {
        Request = new RequestEnvelope
        {
          LevelUpAcknowledge = new LevelUpAcknowledgeRequest
          {
            CharacterId = new CharacterId{ Value =  character.Id.Value},
            LevelSeen = new CharacterLevel { Value = levelSeen }
          }
        }
      }, serverToClient =>
      {
        var response = serverToClient.Response;
        if (response.Success != null)
        {
          OnLevelUpAcknowledgeSuccess(character, onSuccess, response.Success.LevelUpAcknowledge);
        }
        else
        {
          OnRequestFailure<LevelUpAcknowledgeRequest>(response.Error.ServerError.Message, onFailure);
        }
      });
    }
  }
}
