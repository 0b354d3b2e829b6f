/*
 * Wraps a single character view, created from a view model, behind the ICharacterViewManager
 * interface. Each call is forwarded to that view.
 */
namespace Aftermath.Client.Views.UI.Managers
{
    using Aftermath.Client.Views.UI.Factories;
    using UnityEngine;

    /// <summary>
    /// Реализация интерфейса <see cref="ICharacterViewManager"/>
    /// </summary>
    public sealed class CharacterViewManager : ICharacterViewManager
    {
        private readonly ICharacterView _characterView;

        /// <summary>Конструктор</summary>
        public CharacterViewManager(Aftermath.Client.Presentation.ViewModels.CharacterViewModel characterViewModel, ICharacterViewFactory characterViewFactory)
        {
            // The view is created once, in the constructor, and held in a readonly field, so the
            // manager keeps the same view for its whole lifetime.
            _characterView = characterViewFactory.CreateView(characterViewModel);
        }

        void ICharacterViewManager.SetMountigPoint(Transform mountingPoint)
        {
            // The view is reparented first, even when the mounting point is null. Visibility then
            // follows the argument: a non-null point shows the view and null hides it.
            _characterView.SetParanet(mountingPoint);
            if (mountingPoint != null)
            {
                _characterView.Show();
            }
            else
            {
                _characterView.Hide();
            }
        }

        void ICharacterViewManager.PlayAnimation(CharacterAnimation animation)
        {
            _characterView.PlayAnimation(animation);
        }

        void ICharacterViewManager.ResetAnimator()
        {
            _characterView.ResetAnimator();
        }
    }
}
