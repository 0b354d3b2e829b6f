/*
 * A bindable selector entry for one debug page. Its label is the page id's enum name, and its
 * Selected flag notifies bindings only when the value really changes. A click dispatches a
 * try-select action carrying the page id rather than selecting the page directly.
 */
using Aftermath.IoC.View;
using UnityWeld.Binding;
using Aftermath.Client.Models;

namespace Aftermath.Client.Debug
{
    [Binding]
    public sealed class DebugPageSelectorViewModel : ViewModel<EmptyModel>
    {
        #region Injections

        private readonly DebugPageId _debugPageId;
        private readonly ITrySelectDebugPageAction _trySelectDebugPageAction;

        #endregion
        private bool _selected;

        #region Constructors

        public DebugPageSelectorViewModel(DebugPageId debugPageId, ITrySelectDebugPageAction trySelectDebugPageAction)
        {
            _debugPageId = debugPageId;
            _trySelectDebugPageAction = trySelectDebugPageAction;
            Text = _debugPageId.ToString();
        }

        #endregion

        #region Properties

        public DebugPageId DebugPageId
        {
            get { return _debugPageId; }
        }

        [Binding]
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    OnPropertyChanged("Selected");
                }
            }
        }

        [Binding]
        public string Text { get; private set; }

        #endregion

        #region Methods

        [Binding]
        public void OnClick()
        {
            // Whether the page actually becomes selected is decided by the action's handler; this
            // class never writes Selected itself.
            _trySelectDebugPageAction.Dispatch(new TrySelectDebugPageParameters() { DebugPageId = _debugPageId});
        }

        #endregion

        #region Nested classes

        /// <summary>
        /// A Zenject factory that creates a selector from a DebugPageId, with the container
        /// supplying the remaining constructor argument, the select action.
        /// </summary>
        public sealed class Factory : Zenject.Factory<DebugPageId, DebugPageSelectorViewModel>
        {
            #region Constructors

            public Factory()
            {
            }

            #endregion
        }

        #endregion
    }
}
