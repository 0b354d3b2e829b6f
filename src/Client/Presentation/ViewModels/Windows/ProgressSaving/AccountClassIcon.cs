/*
 * Turns one character from an account description into its level and class icon for display. The
 * icon is found by scanning the client config's character descriptions for the character's class
 * id.
 */
using Aftermath.Client.Presentation.ViewModels;
using UnityWeld.Binding;
using UnityEngine;
using Aftermath.ClientConfigs;
using Aftermath.IoC.View;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Windows.ProgressSaving {
	[Binding]
	public class AccountClassIcon : Aftermath.IoC.View.ViewModel<AuthAccountResponse.Types.Ambiguous.Types.AccountDescription.Types.Character> {

		#region Fields

		readonly ClientConfig _clientConfig;

		#endregion

		public AccountClassIcon(ClientConfig clientConfig) {
			_clientConfig = clientConfig;
		}

		#region Properties

		[Binding]
		public int Level { get; private set; }

		[Binding]
		public Sprite ClassIcon { get; private set; }

		#endregion

		#region Methods

		public override void UpdateModel(AuthAccountResponse.Types.Ambiguous.Types.AccountDescription.Types.Character model) {
			// The level is set before the icon search.
			Level = model.LevelProgress.Level.Value;

			// The loop does not stop at a match, so the last matching config wins. If none
			// matches, ClassIcon keeps its previous value.
			for (int i = 0; i < _clientConfig.CharacterDescription.Count; i++) {
				var classConfig = _clientConfig.CharacterDescription[i];

				if (classConfig.UniqueId == model.ClassId.Value) {
					ClassIcon = classConfig.Icon;
				}
			}

			OnPropertiesChanged("Level", "ClassIcon");
		}

		#endregion

		public class Factory : Factory<AccountClassIcon> { }
	}
}
