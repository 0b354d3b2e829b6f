/*
 * Pairs a plain model holding a max health value with a bindable view model that copies it,
 * raising a change notification only when the number actually changes.
 */
using UnityEngine;
using Aftermath.IoC.View;
using UnityWeld.Binding;

namespace Aftermath.Client.Debug
{
    public class CharacterInfoModel
    {
        public int MaxHealth;
    }

    [Binding]
    public class CharacterInfoViewModel : ViewModel<CharacterInfoModel>
    {
        #region Properties

        [Binding]
        public int MaxHealth { get; private set; }

        #endregion

        #region Methods

        public override void UpdateModel(CharacterInfoModel model)
        {
            if (MaxHealth != model.MaxHealth)
            {
                MaxHealth = model.MaxHealth;
                OnPropertyChanged(nameof(MaxHealth));
            }
        }

        #endregion
    }
}
