/*
 * Keeps a list of pending error reports and flushes it each time the authentication service
 * signals that the user is authenticated. The constructor sets this up so that only true values on
 * IsAuthenticated start a flush, and false values are filtered out.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Extensions;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Interfaces.Client.Logging;
using MelnoMex.BelvoVio.Domain.Http;
using MelnoMex.Interfaces.Client.Services;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    public partial class AppSupportErrorChannel : ReportsStatus, IErrorChannel
    {
        private readonly IUserAuthenticationService _authService;
        private readonly ISupportService _supportService;
        readonly IDevice _device;
        readonly List<ErrorReport> _offlineErrors = new List<ErrorReport>();

        public AppSupportErrorChannel(IUserAuthenticationService authService, ISupportService supportService, IDevice device)
        {
            _authService = authService;
            _supportService = supportService;
            _device = device;

            _authService.IsAuthenticated
                .Where(goodToGo => goodToGo)
                .Subscribe(this, _ =>
                    {
                        // If Send throws, Clear is skipped and every report stays queued for the
                        // next flush.
                        _offlineErrors.ForEach(Send);
                        _offlineErrors.Clear();
                    });
        }
    }
}
