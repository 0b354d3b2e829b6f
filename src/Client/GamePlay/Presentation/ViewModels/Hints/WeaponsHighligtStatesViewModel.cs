/*
 * Derives three hidden flags for weapon highlighting from WeaponsInfo, and notifies each flag only
 * when it flips.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.IoC.View;
using UnityWeld.Binding;

namespace Aftermath.Client.GamePlay.Presentation.ViewModels.Hints
{
   [Binding]
   public sealed class WeaponsHighligtStatesViewModel:ViewModel<WeaponsInfo>
   {
      [Binding]
      public bool IsDefaultHidden { get; private set; }
      [Binding]
      public bool IsPrimaryHidden { get; private set; }
      [Binding]
      public bool IsSecondaryHidden { get; private set; }
        public override void UpdateModel(WeaponsInfo model)
        {
            base.UpdateModel(model);
            
            // The default weapon uses the model's own hidden flag, not its ammo counts.
            if(model.DefaultWeapon.IsHiden!=IsDefaultHidden)
            {
                IsDefaultHidden = model.DefaultWeapon.IsHiden;
                OnPropertyChanged(nameof(IsDefaultHidden));
            }
            
            // Hidden only when nothing is left anywhere. 0 in the clip and 0 in reserve gives
            // true, while 0 and 30 gives false.
            var isPrimaryHidden = model.PrimaryWeapon.AmmoInClip == 0 && model.PrimaryWeapon.AmmoInReserve == 0;
            if(isPrimaryHidden!=IsPrimaryHidden)
            {
                IsPrimaryHidden = isPrimaryHidden;
                OnPropertyChanged(nameof(IsPrimaryHidden));
            }
            
            var isSecondaryHidden = model.SecondaryWeapon.AmmoInClip == 0 && model.SecondaryWeapon.AmmoInReserve == 0;
            if(isSecondaryHidden!=IsSecondaryHidden)
            {
                IsSecondaryHidden = isSecondaryHidden;
                OnPropertyChanged(nameof(IsSecondaryHidden));
            }
        }
   }
}
