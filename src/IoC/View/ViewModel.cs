/*
 * Base classes for view models that raise PropertyChanged and can be disposed through IDisposable,
 * which forwards to an overridable Dispose. The generic form holds a model set through UpdateModel
 * and clears it on dispose.
 */
using System.ComponentModel;
using JetBrains.Annotations;

namespace Aftermath.IoC.View
{
    public abstract class ViewModel : INotifyPropertyChanged
        , System.IDisposable
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no argument, CallerMemberName supplies the name of the calling property or method.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises one event per name, in the given order.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected void OnPropertiesChanged(params string[] properties)
        {
            for (int i = 0, count = properties.Length; i < count; ++i)
            {
                OnPropertyChanged(properties[i]);
            }
        }

        void System.IDisposable.Dispose() => Dispose();

        protected virtual void Dispose() { }
    }

    /// <summary>View model с моделью</summary>
    public abstract class ViewModel<TModel> : ViewModel
    {
        protected TModel Model;

        public virtual void UpdateModel(TModel model)
        {
            Model = model;
        }

        protected override void Dispose()
        {
            base.Dispose();

            // Reset to default so a disposed view model no longer references its model.
            Model = default(TModel);
        }
    }
}
