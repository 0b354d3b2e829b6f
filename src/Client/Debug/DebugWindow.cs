/*
 * Runs the debug window, which shows one selector per enabled debug page and the view model of the
 * page that is selected. Every DebugPageId gets a selector entry at construction, and all of them
 * start disabled. Presenters such as QualityPresenter turn pages on and off through SetPageState.
 * Each change rebuilds the bound selector list and, if the selected page was disabled, moves the
 * selection to the first enabled page or clears it. SetPage keeps the highlight on exactly the
 * selected selector and then publishes that page's view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Repositories;
using Aftermath.IoC.View;
using ModestTree;
using UnityWeld.Binding;

namespace Aftermath.Client.Debug
{
	[Binding]
	public sealed class DebugWindow : Window<EmptyModel>
	{
		/// <summary>
		/// Dispatched by Close to ask for the window to be hidden.
		/// </summary>
		private readonly ISetDebugWindowVisibilityAction _setDebugWindowVisibilityAction;
		/// <summary>
		/// Holds an entry for every defined DebugPageId, so the indexer lookups below fail only for
		/// undefined enum values.
		/// </summary>
		private readonly IDictionary<DebugPageId, DebugPageInfo> _debugPageSelectorViewModels;
		/// <summary>
		/// Injected page view models keyed by page; a page without an entry can be selected but
		/// shows no page view model.
		/// </summary>
		private readonly IDictionary<DebugPageId, ViewModel> _pageViewModels;
		private readonly BuildInfoViewModel _buildInfoViewModel;

		/// <summary>
		/// Null means no page is selected, which is the state at construction.
		/// </summary>
		private DebugPageId? _selectedPageId;

		public DebugWindow(
			IView view,
			IViewModelBinding binding,
			IBuildInfoRepository buildInfoRepository,
			ISetDebugWindowVisibilityAction setDebugWindowVisibilityAction,
			DebugPageSelectorViewModel.Factory debugPageSelectorViewModelFactory,
			BuildInfoViewModel buildInfoViewModel,
			IDictionary<DebugPageId, ViewModel> pageViewModels)
			: base(view, binding)
		{
			_setDebugWindowVisibilityAction = setDebugWindowVisibilityAction;
			_debugPageSelectorViewModels = GetDebugPageSelectorViewModels(debugPageSelectorViewModelFactory);
			_buildInfoViewModel = buildInfoViewModel;
			// Assigned before UpdatePageSelectors, because that call can reach SetPage and
			// UpdatePage, which read these fields.
			_pageViewModels = pageViewModels;

			_buildInfoViewModel.UpdateModel(buildInfoRepository.BuildInfo);

			// All pages are still disabled here, so this publishes an empty selector list, and
			// SetPage(null) returns at once.
			UpdatePageSelectors();
		}

		[Binding]
		public BuildInfoViewModel BuildInfoViewModel
		{
			get { return _buildInfoViewModel; }
		}

		[Binding]
		public ICollection<DebugPageSelectorViewModel> DebugPageSelectorViewModels { get; private set; }

		[Binding]
		public ViewModel PageViewModel { get; private set; }

		[Binding]
		public void Close()
		{
			// Only dispatches a Visible = false request; the window does not hide itself here.
			_setDebugWindowVisibilityAction.Dispatch(new SetDebugWindowVisibilityParameters { Visible = false });
		}

		public void SetPageState(DebugPageId debugPageId, bool isEnabled)
		{
			var pageInfo = _debugPageSelectorViewModels[debugPageId];
			// Skipping an unchanged state avoids rebuilding the selector list and re-raising its
			// property change.
			if (pageInfo.IsEnabled == isEnabled)
			{
				return;
			}

			pageInfo.IsEnabled = isEnabled;

			UpdatePageSelectors();
		}

		public bool IsPageEnabled(DebugPageId debugPageId)
		{
			return _debugPageSelectorViewModels[debugPageId].IsEnabled;
		}

		public void SetPage(DebugPageId? debugPageId)
		{
			// Re-selecting the current page, or null when nothing is selected, does nothing.
			if (_selectedPageId == debugPageId)
			{
				return;
			}

			// A disabled page cannot be selected, and the request is silently ignored; clearing
			// with null is always allowed.
			if (debugPageId != null && !IsPageEnabled(debugPageId.Value))
			{
				return;
			}

			if (_selectedPageId != null)
			{
				// Clears the old highlight before the new one is set, even if the old page has
				// just been disabled.
				SetPageSelectorHightlighting(_selectedPageId.Value, false);
			}
			
			_selectedPageId = debugPageId;
			
			if (_selectedPageId != null)
			{
				SetPageSelectorHightlighting(_selectedPageId.Value, true);
			}

			UpdatePage();
		}

		private void SetPageSelectorHightlighting(DebugPageId debugPageId, bool isEnabled)
		{
			_debugPageSelectorViewModels[debugPageId].ViewModel.Selected = isEnabled;
		}

		private void UpdatePageSelectors()
		{
			// Publishes a fresh array of only the enabled selectors, in dictionary enumeration
			// order, so the bound list never shows disabled pages.
			DebugPageSelectorViewModels = _debugPageSelectorViewModels
				.Where(i => i.Value.IsEnabled)
				.Select(i => i.Value.ViewModel)
				.ToArray();

			OnPropertyChanged("DebugPageSelectorViewModels");

			// The current selection survives as long as its page stays enabled.
			if (_selectedPageId != null && IsPageEnabled(_selectedPageId.Value))
			{
				return;
			}

			// With no enabled page, FirstOrDefault returns a default pair whose Value is null,
			// which maps to clearing the selection.
			var debugPageInfoPair = _debugPageSelectorViewModels.FirstOrDefault(i => i.Value.IsEnabled);
			SetPage(debugPageInfoPair.Value == null ? null : (DebugPageId?)debugPageInfoPair.Key);
		}

		private void UpdatePage()
		{
			ViewModel pageViewModel;
			// When the selection is cleared or the page has no entry in _pageViewModels,
			// PageViewModel keeps its previous value.
			if (_selectedPageId != null && _pageViewModels.TryGetValue(_selectedPageId.Value, out pageViewModel))
			{
				PageViewModel = pageViewModel;
				OnPropertyChanged("PageViewModel");
			}
		}

		private static IDictionary<DebugPageId, DebugPageInfo> GetDebugPageSelectorViewModels(
			DebugPageSelectorViewModel.Factory factory)
		{
			var debugPageSelectorViewModels = new Dictionary<DebugPageId, DebugPageInfo>();
			// One selector per enum value from the factory, all disabled until a presenter enables
			// them.
			Enum.GetValues(typeof(DebugPageId)).Cast<DebugPageId>().ForEach(debugPageId =>
				{
					var pageInfo = new DebugPageInfo
					{
						ViewModel = factory.Create(debugPageId),
						IsEnabled = false
					};
					debugPageSelectorViewModels.Add(debugPageId, pageInfo);
				});

			return debugPageSelectorViewModels;
		}

		/// <summary>
		/// Pairs a page's selector view model with whether it is currently offered.
		/// </summary>
		private sealed class DebugPageInfo
		{
			public DebugPageSelectorViewModel ViewModel;
			public bool IsEnabled;
		}
	}
}
