/*
 * Drives a chest widget. The Icon comes from the Material model; Open and Restart are toggled by
 * outside code and notify only on change. Interactive is set through SetInteractive, and Click
 * raises ClickAction for whatever code has subscribed to it.
 */
using Aftermath.Client.Core.Utilities;
using System;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class ChestViewModel : Aftermath.IoC.View.ViewModel<Material>
    {
        public class Factory : Zenject.Factory<ChestViewModel> { }

        public event Action ClickAction;

        private bool _open;
        private bool _restart;

        [Binding]
        public bool Open
        {
            get { return _open; }
            set
            {
                if(_open != value)
                {
                    _open = value;
                    OnPropertyChanged("Open");
                }
            }
        }

        [Binding]
        public bool Restart
        {
            get { return _restart; }
            set
            {
                if(_restart != value)
                {
                    _restart = value;
                    OnPropertyChanged("Restart");
                }
            }
        }

        [Binding]
        public bool Interactive
        {
            get;
            private set;
        }

        [Binding]
        public Material Icon
        {
            get;
            private set;
        }

        [Binding]
        public void Click()
        {
            // The view model has no click handling of its own; subscribers to ClickAction decide
            // what a click does.
            ClickAction.SafeInvoke();
        }

        [Binding]
        public void Reset()
        {
            // This writes the fields directly, so no Open or Restart notification is raised.
            // Because the fields are now false, a later set to true will notify again.
            _open = false;
            _restart = false;
        }

        public override void UpdateModel(Material model)
        {
            base.UpdateModel(model);

            Icon = Model;

            OnPropertyChanged("Icon");
        }

        public void SetInteractive(bool value)
        {
            Interactive = value;
            // This notifies on every call, even when the value is unchanged, unlike Open and
            // Restart.
            OnPropertyChanged("Interactive");
        }
    }
}
