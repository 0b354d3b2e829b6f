/*
 * Runs the gameplay debug window, which samples local game-state metrics every frame into six
 * time-series chart sources and shows the current FPS and lead time. It ticks from construction
 * onward, whether or not it is visible, so history builds up before the window opens. Charts
 * redraw only when UpdateCharts is called. That happens from the UI, from
 * ShowGameplayDebugWindowCommand, or automatically every UpdateRate sampled ticks while both
 * ChartsEnabled and auto-update are on.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Views.Charts;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Debug
{
	[Binding]
	public sealed class GameplayDebugWindow : Window<GameplayDebugModel>, ITickable
	{
		private readonly IFpsCounter _fpsCounter;
		private readonly ILocalGameStateService _localGameStateService;
		/// <summary>
		/// Each metric has its own source from the factory, and each gets one sample per sampled
		/// tick.
		/// </summary>
		private readonly TimeDataSource _fpsDataSource;
		private readonly TimeDataSource _leadTimeDataSource;
		private readonly TimeDataSource _misPredictionDataSource;
		private readonly TimeDataSource _gameLoopTickDurationSource;
		private readonly TimeDataSource _notRecivedServerStateDataSource;
		private readonly TimeDataSource _tickDifferenceDataSource;
		/// <summary>
		/// Off at construction; toggled by the bound AutoUpdateCharts action.
		/// </summary>
		private bool _autoUpdateCharts;

		public GameplayDebugWindow(
			IView view, 
			IViewModelBinding binding,
			TickableManager tickableManager,
			IFpsCounter fpsCounter, 
			ILocalGameStateService localGameStateService,
			IFactory<TimeDataSource> timeDataSourceFactory) : 
			base(view, binding)
		{
			_fpsCounter = fpsCounter;
			_localGameStateService = localGameStateService;
			_fpsDataSource = timeDataSourceFactory.Create();
			_leadTimeDataSource = timeDataSourceFactory.Create();
			_misPredictionDataSource = timeDataSourceFactory.Create();
			_gameLoopTickDurationSource = timeDataSourceFactory.Create();
			_notRecivedServerStateDataSource = timeDataSourceFactory.Create();
			_tickDifferenceDataSource = timeDataSourceFactory.Create();

			// Self-registration makes Tick run every frame from here on, independent of Show or
			// Hide.
			tickableManager.Add(this);
		}

		[Binding]
		public IChartDataSource FpsDataSource
		{
			get { return _fpsDataSource; }
		}

		[Binding]
		public IChartDataSource LeadTimeDataDataSource
		{
			get { return _leadTimeDataSource; }
		}

		[Binding]
		public IChartDataSource MisPredictionDataSource
		{
			get { return _misPredictionDataSource; }
		}

		[Binding]
		public IChartDataSource GameLoopTickDurationSource
		{
			get { return _gameLoopTickDurationSource; }
		}

		[Binding]
		public IChartDataSource NotRecivedServerStateDataSource
		{
			get { return _notRecivedServerStateDataSource; }
		}

		[Binding]
		public IChartDataSource TickDifferenceDataSource
		{
			get { return _tickDifferenceDataSource; }
		}

		[Binding]
		public IChartDataSource TimeMakeAdditionalTicks
		{
			get { return _tickDifferenceDataSource; }
		}

		/// <summary>
		/// Counted in sampled ticks, not frames or seconds: with auto-update on, charts refresh
		/// when the counter reaches 60, 120, 180 and so on.
		/// </summary>
		private const int UpdateRate = 60;
		private ulong _updateCounter;

		private bool _chartsEnabled;
		[Binding]
		public bool ChartsEnabled
		{
			get
			{ return _chartsEnabled; }
			set
			{
				// Notifies only on change, because Tick assigns this on every sampled tick.
				if (_chartsEnabled != value)
				{
					_chartsEnabled = value;
					OnPropertyChanged("ChartsEnabled");
				}
			}
		}

		private float _fps;
		[Binding]
		public float Fps
		{
			get
			{ return _fps; }
			set
			{
				// Notifies on every assignment, which happens once per sampled tick.
				_fps = value;
				OnPropertyChanged("Fps");
			}
		}

		private float _leadTime;
		[Binding]
		public float LeadTime
		{
			get
			{ return _leadTime; }
			set
			{
				_leadTime = value;
				OnPropertyChanged("LeadTime");
			}
		}
		

		public void Tick()
		{
			// Until local game state exists, nothing is sampled and _updateCounter does not
			// advance.
			var processedGameStateData = _localGameStateService.Get();

			if (processedGameStateData == null)
			{
				return;
			}

			// Mirrors the shared model flag that the cheats and show command feed into.
			ChartsEnabled = Model.ChartsEnabled;

			// All six samples of this tick share this one x value, so the charts line up in time.
			var time = Time.realtimeSinceStartup;

			Fps = _fpsCounter.Fps;
			// Lead time in ticks is scaled by a fixed factor before display and charting.
			LeadTime = processedGameStateData.LeadTimeInTicks * 33.333332f;

			_fpsDataSource.AddSample(new Vector2(time, Fps));
			_leadTimeDataSource.AddSample(new Vector2(time, LeadTime));

			// Boolean metrics are charted as 1 or 0.
			_misPredictionDataSource.AddSample(new Vector2(time, processedGameStateData.IsWrongPrediction ? 1 : 0));
			// The tick duration is scaled by 1000 before charting.
			_gameLoopTickDurationSource.AddSample(new Vector2(time, processedGameStateData.GameLoopTickDuration * 1000f));
			_notRecivedServerStateDataSource.AddSample(new Vector2(time, processedGameStateData.IsEmptyServerStateForTick ? 1 : 0));
			_tickDifferenceDataSource.AddSample(new Vector2(time, processedGameStateData.TickDifferenceServerPredictedState));
				
			_updateCounter++;
			// For example, with UpdateRate 60 and the counter at 120, charts refresh only if both
			// ChartsEnabled and _autoUpdateCharts are true.
			if (ChartsEnabled && _autoUpdateCharts && _updateCounter % UpdateRate == 0)
			{
				UpdateCharts();
			}
		}

		[Binding]
		public void UpdateCharts()
		{
			// Pushes the accumulated samples of every source to their chart views.
			_fpsDataSource.UpdateSource();
			_leadTimeDataSource.UpdateSource();
			_misPredictionDataSource.UpdateSource();
			_gameLoopTickDurationSource.UpdateSource();
			_notRecivedServerStateDataSource.UpdateSource();
			_tickDifferenceDataSource.UpdateSource();
		}

		[Binding]
		public void AutoUpdateCharts()
		{
			// Each call flips auto-update, so the UI button acts as a toggle.
			_autoUpdateCharts = !_autoUpdateCharts;
		}
	}
}
