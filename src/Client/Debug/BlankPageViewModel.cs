/*
 * A bindable view model with no properties, built over an EmptyModel.
 */
using Aftermath.IoC.View;
using UnityWeld.Binding;
using Aftermath.Client.Models;

namespace Aftermath.Client.Debug
{
    [Binding]
    public sealed class BlankPageViewModel : ViewModel<EmptyModel>
    {
        public BlankPageViewModel()
        {

        }
    }
}
