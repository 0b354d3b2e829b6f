/*
 * Binds the gameplay settings screen: it shows joystick type, music, sound effects, graphics
 * preset and hints from a GameplaySettingsModel, and turns user edits into dispatched actions. The
 * setters never write the cached option fields; each one only dispatches its action. The displayed
 * value changes later, when UpdateModel receives a model and raises change notifications for the
 * fields that differ. Booleans are shown as option indexes through MapBoolToIntOption, so index 0
 * lines up with the off key and index 1 with the on key in OnOffsSettingsKeys.
 */
using System.Collections.Generic;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Di;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals.GameSettings;
using Aftermath.ClientConfigs;
using UnityWeld.Binding;
using Binding = UnityWeld.Binding.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
  public class SettingsWindowBase : Window<GameplaySettingsModel>
  {
    /// <summary>
    /// The action fields are protected so subclasses can dispatch the same requests; they are
    /// assigned in the constructor.
    /// </summary>
    protected ITryChangeJoystickTypeAction TryChangeJoystickTypeAction;
    protected IChangeMusicActivityAction ChangeMusicActivityAction;
    protected IChangeSFXActivityAction ChangeSfxActivityAction;
    protected IChangeGraphicsQualityAction ChangeGraphicsQualityAction;
    protected IChangeShowingHintsAction ChangeShowingHintsAction;

    private JoystickType _joystickType;
    private List<string> _qualitySettingsKeys;
    private List<string> _onOffSettingsKeys;
    /// <summary>
    /// These are the option indexes last copied from the model in UpdateModel. The bound getters
    /// return them, so after an edit they keep the old value until an updated model arrives.
    /// </summary>
    private int _musicSelectedOption;
    private int _sfxSelectedOption;
    private int _graphicsQualitySelectedOption;
    private int _hintsEnbaledOption;

    /// <summary>
    /// Maps false to 0 and true to 1, matching the positions of the off and on keys in
    /// OnOffsSettingsKeys.
    /// </summary>
    protected Dictionary<bool, int> MapBoolToIntOption;
    protected SettingsWindowConfig SettingsWindowConfig;

    protected SettingsWindowBase(IView view, IViewModelBinding binding,
      ITryChangeJoystickTypeAction tryChangeJoystickTypeAction, ILocalizationService localizationService,
      SettingsWindowConfig settingsWindowConfig, IChangeMusicActivityAction changeMusicActivityAction,
      IChangeSFXActivityAction changeSfxActivityAction, IChangeGraphicsQualityAction changeGraphicsQualityAction,
      IChangeShowingHintsAction changeShowingHintsAction) : base(view, binding)
    {
      SettingsWindowConfig = settingsWindowConfig;
      TryChangeJoystickTypeAction = tryChangeJoystickTypeAction;
      LocalizationService = localizationService;
      ChangeMusicActivityAction = changeMusicActivityAction;
      ChangeSfxActivityAction = changeSfxActivityAction;
      ChangeGraphicsQualityAction = changeGraphicsQualityAction;
      QualitySettingsKeys = settingsWindowConfig.QualityPresetKeys;
      // The order matters: the off key must stay at index 0 and the on key at index 1, because the
      // setters treat only option 1 as on.
      OnOffsSettingsKeys = new List<string>
        { settingsWindowConfig.SoundOffKey, settingsWindowConfig.SoundOnKey };
      MapBoolToIntOption = new Dictionary<bool, int>
      {
        {false, 0},
        {true, 1}
      };
      ChangeShowingHintsAction = changeShowingHintsAction;
    }

    [Binding] public ILocalizationService LocalizationService { get; private set; }

    [Binding]
    public bool IsDynamic
    {
      get { return _joystickType == JoystickType.Dynamic; }
    }

    [Binding]
    public List<string> QualitySettingsKeys
    {
      get { return _qualitySettingsKeys; }
      set
      {
        // Notifies only when a different list instance is assigned; changing items inside the
        // current list raises no notification.
        if (!ReferenceEquals(_qualitySettingsKeys, value))
        {
          _qualitySettingsKeys = value;
          OnPropertyChanged("QualitySettingsKeys");
        }
      }
    }

    [Binding]
    public List<string> OnOffsSettingsKeys
    {
      get { return _onOffSettingsKeys; }
      set
      {
        if (!ReferenceEquals(_onOffSettingsKeys, value))
        {
          _onOffSettingsKeys = value;
          OnPropertyChanged("OnOffsSettingsKeys");
        }
      }
    }

    [Binding]
    public int MusicSelectedOption
    {
      get { return _musicSelectedOption; }
      set
      {
        // Any value other than 1 counts as off, so option 0 sends false and option 1 sends true;
        // the backing field is not changed here.
        ChangeMusicActivityAction.Dispatch(new ValueReferenceParam<bool>(value == 1));
      }
    }

    [Binding]
    public int SfxSelectedOption
    {
      get { return _sfxSelectedOption; }
      set
      {
        ChangeSfxActivityAction.Dispatch(new ValueReferenceParam<bool>(value == 1));
      }
    }

    [Binding]
    public int GraphicsQualitySelectedOption
    {
      get { return _graphicsQualitySelectedOption; }
      set
      {
        // Passes the selected index through unchanged; the getter later reflects
        // Model.CurrentGraphicsPreset, not this value.
        ChangeGraphicsQualityAction.Dispatch(new ValueReferenceParam<int>(value));
      }
    }

    [Binding]
    public int HintsEnabledOption
    {
      get { return _hintsEnbaledOption; }
      set
      {
        ChangeShowingHintsAction.Dispatch(new ValueReferenceParam<bool>(value == 1));
      }
    }

    [Binding]
    public void OnStaticClick()
    {
      // This only requests the change; IsDynamic flips when UpdateModel sees the new JoystickType
      // in the model.
      TryChangeJoystickTypeAction.Dispatch(new TryChangeJoystickTypeParameters
      {
        JoystickType = JoystickType.Static
      });
    }

    [Binding]
    public void OnDynamicClick()
    {
      TryChangeJoystickTypeAction.Dispatch(new TryChangeJoystickTypeParameters
      {
        JoystickType = JoystickType.Dynamic
      });
    }

    public override void UpdateModel(GameplaySettingsModel model)
    {
      // Model is read after the base call, so that call must run first.
      base.UpdateModel(model);

      // Each block copies one model value and notifies only when it differs from the cached one,
      // so an unchanged setting does not rebind its control. For example, MusicEnabled true maps
      // to 1; if the cache already holds 1, no MusicSelectedOption notification is raised.
      if (_joystickType != Model.JoystickType)
      {
        _joystickType = Model.JoystickType;
        OnPropertyChanged("IsDynamic");
      }

      if (_musicSelectedOption != MapBoolToIntOption[Model.MusicEnabled])
      {
        _musicSelectedOption = MapBoolToIntOption[Model.MusicEnabled];
        OnPropertyChanged("MusicSelectedOption");
      }

      if (_sfxSelectedOption != MapBoolToIntOption[Model.SfxEnabled])
      {
        _sfxSelectedOption = MapBoolToIntOption[Model.SfxEnabled];
        OnPropertyChanged("SfxSelectedOption");
      }

      if (_graphicsQualitySelectedOption != Model.CurrentGraphicsPreset)
      {
        _graphicsQualitySelectedOption = Model.CurrentGraphicsPreset;
        OnPropertyChanged("GraphicsQualitySelectedOption");
      }

      if (_hintsEnbaledOption != MapBoolToIntOption[Model.HintsEnabled])
      {
        _hintsEnbaledOption = MapBoolToIntOption[Model.HintsEnabled];
        OnPropertyChanged("HintsEnabledOption");
      }
    }
  }
}
