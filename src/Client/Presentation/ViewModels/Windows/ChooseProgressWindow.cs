/*
 * Carries the two account authentications from an ambiguous auth response into a window view model
 * that adds no behaviour of its own.
 */
using Aftermath.IoC.View;
using UnityEngine;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    public sealed class ChooseProgresssModel
    {
        public AuthAccountResponse.Types.Ambiguous.Types.AccountAuth FirstAccount;
        public AuthAccountResponse.Types.Ambiguous.Types.AccountAuth SecondAccount;
    }

    public class ChooseProgressWindow : ViewModel<ChooseProgresssModel> { }
}
