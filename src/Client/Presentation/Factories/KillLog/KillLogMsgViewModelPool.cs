/*
 * Pool of kill-log message view models keyed by message type. It passes the factory, initial size
 * and optional list of types straight to ParameterPool.
 */
using System;
using System.Collections.Generic;

using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Presentation.ViewModels.KillLog;

using Zenject;

namespace Aftermath.Client.Presentation.Factories.KillLog
{
    public sealed class KillLogMsgViewModelPool : ParameterPool<Type, IKillLogMsgViewModel>
    {
        public KillLogMsgViewModelPool(IFactory<Type, IKillLogMsgViewModel> factory, int initSize = 0, List<Type> paremeters = null) : base(factory, initSize, paremeters)
        { }
    }
}
