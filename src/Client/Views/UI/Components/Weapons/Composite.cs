/*
 * Assembles weapon models from parts that join at named mounting points. Attach parents a part
 * under this one, offsets it so the two mounting points with the same id line up, records it in
 * the slot for that id and returns any part it replaced. A part already attached elsewhere is
 * detached first. Awake creates the slots from _mountingPoints, and Detach clears this part's slot
 * in its parent. FindMountingPointTransform searches the whole attached tree and requires exactly
 * one match, while GetMountingPointTransform checks only this part's own points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModestTree;
using UnityEngine;

namespace Aftermath.Client.Views.UI.Components.Weapons
{
    /// <summary>
    /// Компонент объединяет несколько частей оружия между собой.
    /// Компонент объединяется до двух моделей через точки крепления.
    /// Пример: эмиттер крепится к прицелу через прицельную планку,
    /// прицел крепится к основной модели оружия через прицельную планку
    /// и магазин крепится к "телу" оружия через место крепления магазина.
    /// </summary>
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    public sealed class Composite : MonoBehaviour
    {
        [Serializable]
        public sealed class MountingPoint
        {
            public string Id;
            public Transform Transform;
        }

        [SerializeField]
        private MountingPoint[] _mountingPoints;

        /// <summary>
        /// Maps each mounting-point id to its attached child part, or to null for an empty slot.
        /// Awake adds one entry per distinct id.
        /// </summary>
        private readonly Dictionary<string,Composite> _components = new Dictionary<string, Composite>();
        private Composite _composite;

        public Dictionary<string,Composite> Composites { get { return _components; } }

        private void Awake()
        {
            _mountingPoints.ForEach(p => _components[p.Id] = null);
        }

        public void Attach(Composite component, string mountingPointId)
        {
            Composite _;
            Attach(this, component, mountingPointId, out _);
        }

        public void Attach(Composite component, string mountingPointId, out Composite detachedComponent)
        {
            Attach(this, component, mountingPointId, out detachedComponent);
        }

        public void Detach()
        {
            if (_composite != null)
            {
                // Finds, by reference, the slot in the parent that holds this part. First throws
                // if no slot holds it.
                var componentId = _composite._components.Keys.First(k => _composite._components[k] == this);
                _composite._components[componentId] = null;
                _composite = null;
                transform.SetParent(null);
            }
        }

        public Transform FindMountingPointTransform(string mountingPointId)
        {
            var mountingPoints = FindMountingPoints(mountingPointId);
            
            if (mountingPoints.Count == 0)
            {
                throw new ArgumentException("mounting point not found");
            }

            // Matches from any depth count together. Example: a body and its attached scope that
            // both declare "rail" give two matches, so the call throws.
            if (mountingPoints.Count > 1)
            {
                throw new ArgumentException("too many mounting points");
            }

            return mountingPoints[0].Transform;
        }

        public Transform GetMountingPointTransform(string mountingPointId)
        {
            var mountingPoint = GetMountingPoint(mountingPointId);
            return mountingPoint != null ? mountingPoint.Transform : null;
        }

        private MountingPoint GetMountingPoint(string mountingPointId)
        {
            // An id this part does not declare throws, with the id and object name in the message.
            var mountingPoint = _mountingPoints.FirstOrDefault(x => x.Id == mountingPointId);
            if (mountingPoint == null)
            {
                throw new ArgumentException(string.Format("Mounting point '{0}' on composite '{1}' not found!", mountingPointId, name));
            }

            return mountingPoint;
        }

        private List<MountingPoint> FindMountingPoints(string mountingPointId)
        {
            var mountingPoints = new List<MountingPoint>();

            // Recurses depth-first through non-null children, so nested parts are searched and
            // listed before this part's own points.
            _components.Values.Where(component => component != null).ForEach(component =>
                mountingPoints.AddRange(component.FindMountingPoints(mountingPointId)));

            mountingPoints.AddRange(_mountingPoints.Where(p => p.Id == mountingPointId));

            return mountingPoints;
        }

        private static void Attach(Composite composite, Composite component, string mountingPointId, out Composite detachedComponent)
        {
            // Both parts must declare the id, or this throws before any state changes.
            var compositeMountingPoint = composite.GetMountingPoint(mountingPointId);
            var componentMountingPoint = component.GetMountingPoint(mountingPointId);

            // The previous occupant is unparented, keeps its world position and is returned
            // through detachedComponent.
            detachedComponent = composite._components[mountingPointId];
            if (detachedComponent != null)
            {
                detachedComponent._composite = null;
                detachedComponent.transform.SetParent(null);
            }

            // The part is removed from any former parent's slot before it is recorded here.
            component.Detach();
            composite._components[mountingPointId] = component;
            component._composite = composite;

            component.transform.SetParent(composite.transform);
            // Example: a host point at local (0, 0.1, 0.3) and a part point at local (0, -0.02, 0)
            // give the part a local position of (0, 0.12, 0.3). Only position is set; rotation
            // stays as SetParent left it.
            component.transform.localPosition = compositeMountingPoint.Transform.localPosition - componentMountingPoint.Transform.localPosition;
        }
    }
}
