namespace Aftermath.Client.Views.UI.Providers
{
    using Aftermath.Common.Utils;
    using UnityEngine;

    /// <summary>
    /// Gives the transform of a mounting point by its id.
    /// </summary>
    public interface IMountingPointsProvider : IProvider<string, Transform>
    {
    }
}
