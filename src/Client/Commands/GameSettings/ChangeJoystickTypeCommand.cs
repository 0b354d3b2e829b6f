/*
 * Sets the joystick type in the gameplay settings model, then dispatches a newly built changed
 * parameters object carrying that type.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Signals.GameSettings;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.GameSettings
{
    public sealed class ChangeJoystickTypeCommand : ICommand<TryChangeJoystickTypeParameters>
    {
        private readonly GameplaySettingsModel _gameplaySettingsModel;
        private readonly IJoystickTypeChangedAction _joystickTypeChangedAction;

        public ChangeJoystickTypeCommand(
            GameplaySettingsModel gameplaySettingsModel,
            IJoystickTypeChangedAction joystickTypeChangedAction
            )
        {
            _gameplaySettingsModel = gameplaySettingsModel;
            _joystickTypeChangedAction = joystickTypeChangedAction;
        }

        void ICommand<TryChangeJoystickTypeParameters>.Execute(TryChangeJoystickTypeParameters parameters)
        {
            // The type is read once, so the model and the dispatched parameters get the same
            // value. The incoming parameters object itself is not forwarded; a fresh one is built
            // for listeners.
            var joystickType = parameters.JoystickType;
            
            _gameplaySettingsModel.SetJoystickType(joystickType);
            _joystickTypeChangedAction.Dispatch(new JoystickTypeChangedParameters
            {
                JoystickType = joystickType
            });
        }
    }
}
