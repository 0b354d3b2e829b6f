/*
 * Sends inventory requests for a character through the proto REST service. Each Do*Request helper
 * builds a ClientToServer envelope with exactly one request field set and passes the raw reply
 * callback through. The matching interface method wraps that callback: it passes the typed part of
 * the success payload to onSuccess when the response has a Success part, and calls onFailure
 * otherwise. Nothing is cached, so every call is a fresh round trip. The callbacks run on whatever
 * context the REST service uses to deliver replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Services.Network;

namespace Aftermath.Client.Services.Repositories
{
    public sealed class InventoryRepository : IInventoryRepository
    {
        private readonly IProtoRestService _protoRestService;

        public InventoryRepository(IProtoRestService protoRestService)
        {
            _protoRestService = protoRestService;
        }

        /// <summary>
        /// The plain int id is wrapped in a CharacterId message, as the request field expects.
        /// </summary>
        private void DoInventoryRequest(int characterId, Action<ServerToClient> callback)
        {
            _protoRestService.Request(new ClientToServer()
                                      {
                                          Request = new RequestEnvelope()
                                                    {
                                                        GetEquippableItems = new GetEquippableItemsRequest()
                                                                             {
                                                                                 CharacterId = new CharacterId()
                                                                                              {
                                                                                                  Value = characterId
                                                                                              }
                                                                             }
                                                    }
                                      }, callback);
        }
        
        /// <summary>
        /// Slot and item ids are wrapped as given, without any checks, so empty or unknown ids
        /// reach the server unchanged and any rejection comes back as a failed reply.
        /// </summary>
        private void DoEquipRequest(int characterId, string slotId, string itemId, Action<ServerToClient> callback)
        {
            _protoRestService.Request(new ClientToServer()
                                      {
                                          Request = new RequestEnvelope()
                                                    {
                                                        EquipItem = new EquipItemRequest()
                                                                    {
                                                                        CharacterId = new CharacterId()
                                                                                      {
                                                                                          Value = characterId
                                                                                      },
                                                                        SlotId = new SlotId()
                                                                                 {
                                                                                     Value = slotId
                                                                                 },
                                                                        ItemId = new ItemId()
                                                                                 {
                                                                                     Value = itemId
                                                                                 }
                                                                    }
                                                    }
                                      }, callback);
        }
        
        /// <summary>
        /// A scrap request names only the owner and the item; no slot is sent.
        /// </summary>
        private void DoScrapRequest(int characterId, string itemId, Action<ServerToClient> callback)
        {
            _protoRestService.Request(new ClientToServer()
                                      {
                                          Request = new RequestEnvelope()
                                                    {
                                                        ScrapItem = new ScrapItemRequest()
                                                                    {
                                                                        CharacterId = new CharacterId()
                                                                                      {
                                                                                          Value = characterId
                                                                                      },
                                                                        ItemId = new ItemId()
                                                                                 {
                                                                                     Value = itemId
                                                                                 }
                                                                    }
                                                    }
                                      }, callback);
        }
        
        /// <summary>
        /// items is enumerated once, while the request is built, through the Select added to the
        /// repeated Items field. An empty sequence sends a request with no items, and a null
        /// sequence throws before anything is sent.
        /// </summary>
        private void DoSetItemsNotNewRequest(int characterId,IEnumerable<string> items, Action<ServerToClient> callback)
        {
            _protoRestService.Request(new ClientToServer()
                                      {
                                          Request = new RequestEnvelope()
                                                    {
                                                        SetItemsNotNew = new SetItemsNotNewRequest()
                                                                    {
                                                                        CharacterId = new CharacterId()
                                                                                      {
                                                                                          Value = characterId
                                                                                      },
                                                                        Items = { items.Select(i=> new ItemId(){Value = i}) }
                                                                    }
                                                    }
                                      }, callback);
        }
        
        /// <summary>
        /// Success is judged only by whether Response.Success is set. The error contents are not
        /// passed on, so callers learn only that the request failed.
        /// </summary>
        void IInventoryRepository.GetInventory(int                               characterId,
                                                                  Action<GetEquippableItemsResponse> onSuccess,
                                                                  Action                             onFailure)
        {
            DoInventoryRequest(characterId, serverToClient =>
                                            {
                                                // The reply must carry a Response; only whether its
                                                // Success part is set decides which callback runs.
                                                var response = serverToClient.Response;
                                                if (response.Success != null)
                                                {
                                                    // The null-conditional call lets callers pass null
                                                    // for either callback.
                                                    onSuccess?.SafeInvoke(response.Success.GetEquippableItems);
                                                }
                                                else
                                                {
                                                    onFailure?.SafeInvoke();
                                                }
                                            });
        }


        void IInventoryRepository.EquipInventoryItem(int                      characterId,
                                                                      string                   slotId,
                                                                      string                   itemId,
                                                                      Action<EquipItemResponse> onSuccess,
                                                                      Action                    onFailure)
        {
            // The lambda captures this call's onSuccess and onFailure, so each request keeps its
            // own pair of callbacks even when several are in flight.
            DoEquipRequest(characterId, slotId, itemId, serverToClient =>
                                                        {
                                                            var response = serverToClient.Response;
                                                            if (response.Success != null)
                                                            {
                                                                // onSuccess receives only the EquipItem part of the
                                                                // success payload, not the whole envelope.
                                                                onSuccess?.SafeInvoke(response.Success.EquipItem);
                                                            }
                                                            else
                                                            {
                                                                onFailure?.SafeInvoke();
                                                            }
                                                        });
        }

        void IInventoryRepository.ScrapInventoryItem(int                      characterId,
                                                                      string                   itemId,
                                                                      Action<ScrapItemResponse> onSuccess,
                                                                      Action                    onFailure)
        {
            // Uses the same success test as the other requests; onFailure gets no detail about why
            // the scrap was refused.
            DoScrapRequest(characterId, itemId, serverToClient =>
                                                        {
                                                            var response = serverToClient.Response;
                                                            if (response.Success != null)
                                                            {
                                                                // Hands the ScrapItem part of the success payload to
                                                                // the caller.
                                                                onSuccess?.SafeInvoke(response.Success.ScrapItem);
                                                            }
                                                            else
                                                            {
                                                                onFailure?.SafeInvoke();
                                                            }
                                                        });
        }


        /// <summary>
        /// Clears the new flag for the given item ids in a single request rather than one request
        /// per item.
        /// </summary>
        void IInventoryRepository.SetItemsNotNew(int characterId, IEnumerable<string> items, Action<SetItemsNotNewResponse> onSuccess, Action onFailure)
        {
            DoSetItemsNotNewRequest(characterId, items, serverToClient =>
                                                        {
                                                            var response = serverToClient.Response;
                                                            if (response.Success != null)
                                                            {
                                                                // Hands the SetItemsNotNew part of the success
                                                                // payload to the caller.
                                                                onSuccess?.SafeInvoke(response.Success.SetItemsNotNew);
                                                            }
                                                            else
                                                            {
                                                                onFailure?.SafeInvoke();
                                                            }
                                                        });
        }
    }
}
