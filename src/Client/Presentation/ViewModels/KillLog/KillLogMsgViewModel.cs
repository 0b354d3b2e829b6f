/*
 * Base for kill log entry view models: exposes the Outdated and highlighting flags to bindings and
 * forwards the view's show and hide callbacks as events for the owning list. The explicit
 * interface UpdateModel lets a caller that holds only IKillLogMsgViewModel pass a base KillLogMsg,
 * which is cast to the concrete message type T.
 */
using System;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Presentation.KillLog;
using Aftermath.Client.Services.Localization;
using Aftermath.IoC.View;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.KillLog
{
    public abstract class KillLogMsgViewModel<T> : ViewModel<T>, IKillLogMsgViewModel where T : KillLogMsg
    {
        private readonly ILocalizationService _localizationService;
        private bool _outdated;

        public event Action<IKillLogMsgViewModel> OnViewShowAction;
        public event Action<IKillLogMsgViewModel> OnViewHideAction;

        [Binding]
        public bool Outdated
        {
            get { return _outdated; }
            set
            {
                // Notifies only on an actual change, so setting the same value again raises
                // nothing.
                if (_outdated != value)
                {
                    _outdated = value;
                    OnPropertyChanged("Outdated");
                }
            }
        }

        [Binding] public bool Heighlighting { get; private set; }

        [Binding] public ILocalizationService LocalizationService => _localizationService;

        protected KillLogMsgViewModel(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        [Binding]
        public void OnViewShow()
        {
            OnViewShowAction.SafeInvoke(this);
        }

        [Binding]
        public void OnViewHide()
        {
            OnViewHideAction.SafeInvoke(this);
        }

        /// <summary>
        /// Same change-only rule as Outdated; derived classes call it after each model update.
        /// </summary>
        protected void SetHeighlighting(bool enabled)
        {
            if (Heighlighting != enabled)
            {
                Heighlighting = enabled;
                OnPropertyChanged("Heighlighting");
            }
        }

        void IKillLogMsgViewModel.UpdateModel(KillLogMsg model)
        {
            // Throws InvalidCastException if the message is not a T, so the view model spawned for
            // a message must match the message's runtime type.
            UpdateModel((T) model);
        }
    }
}
