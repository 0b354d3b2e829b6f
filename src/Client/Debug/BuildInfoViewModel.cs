/*
 * Exposes build details (branch, build number and commit) as bindable properties, plus a flag that
 * is true when no build info model is present.
 */
using Aftermath.IoC.View;
using PS.BuildInfo.Infrastructure;
using UnityWeld.Binding;

namespace Aftermath.Client.Debug
{
    [Binding]
    public sealed class BuildInfoViewModel : ViewModel<BuildInfo>
    {
        #region Constructors

        public BuildInfoViewModel()
        {

        }

        #endregion

        #region Properties

        [Binding]
        public string BranchName { get; private set; }

        [Binding]
        public int BuildNumber { get; private set; }

        [Binding]
        public string Commit { get; private set; }
        [Binding]
        public bool NoBuilInfo { get; private set; }

        #endregion

        #region Methods

        public override void UpdateModel(BuildInfo model)
        {
            base.UpdateModel(model);
            // The flag is set and announced on every update; when Model is null the method returns
            // here, and the other three properties keep their previous values.
            NoBuilInfo = Model == null;
            OnPropertyChanged("NoBuilInfo");
            if (Model == null)
            {
                return;
            }
            BranchName = Model.BranchName;
            BuildNumber = (int)Model.BuildNumber;
            Commit = Model.Commit;
            OnPropertiesChanged("BranchName", "BuildNumber", "Commit");
        }

        #endregion
    }
}
