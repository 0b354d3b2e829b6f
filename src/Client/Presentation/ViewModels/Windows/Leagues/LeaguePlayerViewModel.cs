/*
 * Wraps one league standings row for data binding. Most properties read straight through to the
 * LeaguePlayer model. The class icon is instead looked up in the client config on each UpdateModel
 * and stored. Instances come from the nested Zenject factory, which MyLeagueViewModel uses for
 * each real and stub row.
 */
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Windows.Leagues
{
	[Binding]
	public sealed class LeaguePlayerViewModel : ViewModel<LeaguePlayer>
	{
		private readonly ClientConfig _clientConfig;
		private readonly ILocalizationService _localizationService;

		public LeaguePlayerViewModel(ClientConfig clientConfig, ILocalizationService localizationService)
		{
			_clientConfig = clientConfig;
			_localizationService = localizationService;
		}

		[Binding]
		public ILocalizationService LocalizationService => _localizationService;

		[Binding]
		public int Position => Model.Position;

		[Binding]
		public Sprite ClassIcon { get; private set; }

		[Binding]
		public string Name => Model.Name;

		[Binding]
		public int ScorePoints => Model.ScorePoints;

		[Binding]
		public bool IsCurrentPlayer => Model.IsCurrentPlayer;

		[Binding]
		public bool HasPosition => Model.HasPosition;

		[Binding]
		public bool IsStub => Model.IsStub;

		public override void UpdateModel(LeaguePlayer model)
		{
			base.UpdateModel(model);
			// Takes the first CharacterDescription entry whose UniqueId equals the model's
			// ClassId. When none matches, ClassIcon becomes null, so the row shows no icon.
			// ClassIcon is set here without a change notification of its own.
			var classConfig = _clientConfig.CharacterDescription.Find(x => x.UniqueId == model.ClassId);
			ClassIcon = classConfig != null ? classConfig.ClassSmallIcon : null;
		}

		public sealed class Factory : Factory<LeaguePlayerViewModel>
		{
		}
	}
}
