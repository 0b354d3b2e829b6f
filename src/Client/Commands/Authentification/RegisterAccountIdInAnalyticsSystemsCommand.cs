/*
 * Reads the account id once and hands the same value to client analytics and to the crash
 * reporting service, so that events and crash reports are tagged with one identifier.
 */
using Aftermath.Client.Analytics;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Crashlytics;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Authentification
{
    public sealed class RegisterAccountIdInAnalyticsSystemsCommand : ICommand
    {
        private readonly IAccountIdService _accountIdService;
        private readonly IClientAnalytics _clientAnalytics;
        private readonly ICrashlyticsService _crashlyticsService;

        public RegisterAccountIdInAnalyticsSystemsCommand(
            IAccountIdService accountIdService,
            IClientAnalytics clientAnalytics,
            ICrashlyticsService crashlyticsService)
        {
            _accountIdService = accountIdService;
            _clientAnalytics = clientAnalytics;
            _crashlyticsService = crashlyticsService;
        }
        
        public void Execute()
        {
            // One read feeds both calls below, and whatever Get returns, null included, is passed
            // on unchanged.
            var accountId = _accountIdService.Get();
            
            _clientAnalytics.TrackClientId(accountId);
            _crashlyticsService.SetUserId(accountId);
        }
    }
}
