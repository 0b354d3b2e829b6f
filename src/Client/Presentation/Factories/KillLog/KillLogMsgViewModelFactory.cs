/*
 * Creates kill-log message view models from a message model type. The constructor maps KillMsg and
 * FirstBloodMsg to the Create method of their Zenject factories. Create looks up the type and
 * calls the mapped method. That makes this the factory the pool in this namespace uses to build
 * entries per type.
 */
using System;
using System.Collections.Generic;

using Aftermath.Client.GamePlay.Presentation.KillLog;
using Aftermath.Client.Presentation.ViewModels.KillLog;

using Zenject;

namespace Aftermath.Client.Presentation.Factories.KillLog
{
    public sealed class KillLogMsgViewModelFactory : IFactory<Type, IKillLogMsgViewModel>
    {
        private readonly Dictionary<Type, Func<IKillLogMsgViewModel>> _factoryMethods = new Dictionary<Type, Func<IKillLogMsgViewModel>>();

        public KillLogMsgViewModelFactory(KillMsgViewModel.Factory killMsgViewModelFactory, FirstBloodMsgViewModel.Factory firstBloodMsgViewModelFactory)
        {
            _factoryMethods[typeof(KillMsg)] = killMsgViewModelFactory.Create;
            _factoryMethods[typeof(FirstBloodMsg)] = firstBloodMsgViewModelFactory.Create;
        }

        public IKillLogMsgViewModel Create(Type modelType)
        {
            // An unregistered type, such as a subclass of KillMsg, throws KeyNotFoundException,
            // because the lookup is exact by type.
            var viewModel = _factoryMethods[modelType]();

            return viewModel;
        }
    }
}
