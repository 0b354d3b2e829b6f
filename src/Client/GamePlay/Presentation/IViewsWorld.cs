/*
 * Registry of entity views by uint id, with add, remove and lookup, typed or untyped.
 * GetDiedViewsNonAlloc fills a list the caller supplies instead of allocating one.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation
{
    public interface IViewsWorld
    {
        void AddEnitityView(uint id, IEntityView view);

        void RemoveEntityView(uint id);

        IEntityView GetEntityView(uint id);

        void GetDiedViewsNonAlloc(uint id, List<IEntityView> resultViews);

        T GetEntityView<T>(uint id) where T : IEntityView;
    }
}
