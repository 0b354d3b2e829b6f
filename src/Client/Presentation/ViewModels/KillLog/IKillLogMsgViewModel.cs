/*
 * Kill-log row view model fed through UpdateModel; its show and hide events carry an
 * IKillLogMsgViewModel, and it has a settable Outdated flag.
 */
using System;
using Aftermath.Client.GamePlay.Presentation.KillLog;

namespace Aftermath.Client.Presentation.ViewModels.KillLog {
    public interface IKillLogMsgViewModel
    {
        event Action<IKillLogMsgViewModel> OnViewShowAction;
        event Action<IKillLogMsgViewModel> OnViewHideAction;
        void UpdateModel(KillLogMsg msg);
        bool Outdated { get; set; }
    }
}
