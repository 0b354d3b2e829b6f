/*
 * Builds UI hint placement data by matching configured UI hint points to HintParent and
 * HintAnimation objects found in the scene. Until Init runs, Get returns only new empty
 * UiHintViewData. Init hides every hint parent. Then, for each point whose parent and all
 * animations exist, it creates one UiHintViewData and registers it under each of the point's hint
 * ids.
 */
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Client.Views.UI.Hints;
using Aftermath.ClientConfigs.Hints;
using Aftermath.Common.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Providers.Hints
{
    public class HintUiPointDataProvider : IHintUiPointDataProvider, IProvider<string, UiHintViewData>
    {
        private readonly Dictionary<string, UiHintViewData> _models;
        private readonly HintsConfig _hintsConfig;

        public HintUiPointDataProvider(HintsConfig hintsConfig)
        {
            _models = new Dictionary<string, UiHintViewData>();
            _hintsConfig = hintsConfig;
        }

        public UiHintViewData Get(string hintId)
        {
            if (_models.TryGetValue(hintId, out var model))
            {
                return model;
            }

            return new UiHintViewData();
        }

        public void Init()
        {
            // ToDictionary throws if two scene objects of the same kind share an Id.
            var hintParents = Object.FindObjectsOfType<HintParent>().ToDictionary(obj => obj.Id, obj1 => obj1.transform);
            var hintAnims = Object.FindObjectsOfType<HintAnimation>().ToDictionary(obj => obj.Id, obj1 => obj1.gameObject);

            // Every parent starts inactive, including parents that no configured point refers to.
            foreach (var transform in hintParents.Values)
            {
                transform.gameObject.SetActive(false);
            }

            List<GameObject> tempList = new List<GameObject>();
            foreach (var point in _hintsConfig.UiHintPoints)
            {
                // A point whose parent is not in the scene gets no model.
                if (!hintParents.TryGetValue(point.Key, out var parentTransform))
                {
                    continue;
                }

                tempList.Clear();

                var canCreateModel = true;
                // One missing animation id rejects the whole point. The loop still runs to the
                // end, but the point is skipped below.
                foreach (var id in point.AnimationsId)
                {
                    if (!hintAnims.TryGetValue(id, out var goAnim))
                    {
                        canCreateModel = false;
                        continue;
                    }
                    tempList.Add(goAnim);
                }

                if (!canCreateModel)
                {
                    continue;
                }

                // The animations list is copied because tempList is cleared and reused for the
                // next point.
                var model = new UiHintViewData
                {
                    Parent = parentTransform,
                    Animations = new List<GameObject>(tempList),
                    Position = point.Position,
                    AnchorMin = point.AnchorMin,
                    AnchorMax = point.AnchorMax,
                };
                // Several hint ids share one model instance. A later point that lists the same id
                // overwrites the earlier entry.
                foreach (var id in point.HintsId)
                {
                    _models[id] = model;

                }
            }
        }
    }
}
