/*
 * Base for window view models that also act as their own IView. The constructor registers the
 * instance as the binding's view model, and Dispose clears it. Show and Hide drive the wrapped
 * view and fire OnViewShow and OnViewHide only on a real change of visibility.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Presentation.Binding;
using Aftermath.IoC.View;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
  public abstract class Window<TModel> : ViewModel<TModel>, IView
  {
    private readonly IViewModelBinding _binding;
    private bool _isVisible;
    private readonly string _panelName;

    protected Window(IView view, IViewModelBinding binding)
    {
      _binding = binding;
      _binding.ViewModel = this;
      View = view;
      _panelName = GetType().Name;
    }

    protected IView View { get; private set; }

    public bool IsShow { get; protected set; }

    /// <summary>
    /// The explicit IView members forward to the virtual methods, so subclass overrides also run
    /// when called through the interface.
    /// </summary>
    void IView.Show()
    {
      Show();
    }

    void IView.Hide()
    {
      Hide();
    }

    public virtual void Show()
    {
      View.Show();
      // View.Show runs on every call, but the hook runs only on a hidden-to-shown change.
      if (!_isVisible)
      {
        OnViewShow();
      }
      _isVisible = true;
    }

    public virtual void Hide()
    {
      if (_isVisible)
      {
        OnViewHide();
      }
      View.Hide();
      _isVisible = false;
    }

    protected virtual void OnViewShow() { }
    protected virtual void OnViewHide() { }
    
    protected override void Dispose()
    {
      base.Dispose();
      _binding.ViewModel = null;
    }
  }
}
