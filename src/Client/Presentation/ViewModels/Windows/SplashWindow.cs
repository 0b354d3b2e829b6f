/*
 * Window view model for the splash screen; it adds nothing to Window beyond binding a
 * SplashWindowModel to its view.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
  [Binding]
  public sealed class SplashWindow : Window<SplashWindowModel>
  {
    public SplashWindow(IView view, IViewModelBinding binding) : base(view, binding)
    {
    }
  }
}
