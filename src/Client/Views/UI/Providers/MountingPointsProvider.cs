namespace Aftermath.Client.Views.UI.Providers
{
    using Aftermath.Common.Utils;
    using System;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Looks up a mounting transform by string id in a table that is filled in the inspector.
    /// </summary>
    public sealed class MountingPointsProvider : MonoBehaviour, IMountingPointsProvider
    {
        #region nested types

        [Serializable]
        private class MountingPointInfo
        {
            public string Id;
            public Transform Transform;
        }

        #endregion

        #region fields
        [SerializeField]
        private MountingPointInfo[] _mountingPointsTable;

        #endregion fields

        #region methods

        #region IProvider

        Transform IProvider<string, Transform>.Get(string id)
        {
            // Linear search in which the first row with a matching id wins, so later rows with the
            // same id are ignored. An unknown id returns null instead of throwing.
            var info = _mountingPointsTable.FirstOrDefault(r => r.Id == id);

            if (info != null)
            {
                return info.Transform;
            }

            return null;
        }

        #endregion IProvider

        #endregion methods
    }
}
