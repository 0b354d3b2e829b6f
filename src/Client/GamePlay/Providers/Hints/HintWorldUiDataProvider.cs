/*
 * Tracks where world-space hints should attach. The constructor creates one WorldHintModel per
 * configured world hint point, holding its offset. Set then points a model at the transform of an
 * object of interest: either a stream vent, found by matching positions, or an entity view from
 * the views world. Init must run before Set handles vents, because it collects the
 * InvisibilitySpotMarker transforms that GetVent searches. Get returns the stored model, or a new
 * default one for an unknown id.
 */
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.ClientConfigs.Hints;
using Aftermath.Common;
using Aftermath.Common.Extensions;
using Aftermath.Common.Utils;
using Aftermath.MapEditor.Markers;
using System.Linq;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Providers.Hints
{
    public class HintWorldUiDataProvider : IHintWorldUiProvider, IProvider<string, WorldHintModel>
    {
        private Transform[] _ventTransforms;
        private readonly System.Collections.Generic.Dictionary<string, WorldHintModel> _models;
        private readonly IViewsWorld _viewsWorld;

        public HintWorldUiDataProvider(HintsConfig hintsConfig, IViewsWorld viewsWorld)
        {
            _models = new System.Collections.Generic.Dictionary<string, WorldHintModel>();
            _viewsWorld = viewsWorld;

            foreach (var point in hintsConfig.WorldHintPoints)
            {
                _models[point.Key] = new WorldHintModel
                {
                    Offset = point.Offset
                };
            }
        }

        public WorldHintModel Get(string hintId)
        {
            if (_models.TryGetValue(hintId, out var model))
            {
                return model;
            }

            return new WorldHintModel();
        }

        /// <summary>
        /// Ids with no configured world hint point are ignored.
        /// </summary>
        public void Set(string hintId, AppearanceHintsStateModel.NearWorldObject objectOfInterest, GameState gs)
        {
            if (!_models.TryGetValue(hintId, out var model))
            {
                return;
            }

            // Returns early when the model already targets this object, so repeated calls for the
            // same object do no lookups.
            if (model.TargetId == objectOfInterest.ObjectId)
            {
                return;
            }

            Transform target = null;
            if (objectOfInterest.Type == ObjectOfInterest.StreamVent)
            {
                target = GetVent(objectOfInterest.ObjectId, gs);
            }
            else
            {
                // The entity may have no view yet, in which case target stays null.
                if (_viewsWorld.GetEntityView(objectOfInterest.ObjectId) != null)
                {
                    target = _viewsWorld.GetEntityView(objectOfInterest.ObjectId).Transform;
                }
            }


            // When no transform is found, the previous Target and TargetId stay unchanged, so a
            // later call for the same object tries again.
            if (target == null)
            {
                return;
            }

            model.Target = target;
            model.TargetId = objectOfInterest.ObjectId;
        }

        private Transform GetVent(uint id, GameState gs)
        {
            // An id of 0 yields no vent.
            if (id == 0)
            {
                return null;
            }

            // Vents are matched by position. The spot's Center x and y are compared with the
            // marker's local x and z using NearlyEqual, and the first marker that matches both is
            // returned.
            var stats = gs.RuleBook.InvisibilitySpotStats[id];
            for (var i = 0; i < _ventTransforms.Length; i++)
            {
                var vent = _ventTransforms[i];

                if (!vent.localPosition.x.NearlyEqual(stats.Center.x))
                {
                    continue;
                }
                if (!vent.localPosition.z.NearlyEqual(stats.Center.y))
                {
                    continue;
                }

                return vent;
            }

            return null;
        }

        public void Init()
        {
            // Markers are collected once here, so markers created in the scene later are not
            // searched.
            _ventTransforms = Object.FindObjectsOfType<InvisibilitySpotMarker>()
                .Select(obj => obj.transform).ToArray();
        }
    }
}
