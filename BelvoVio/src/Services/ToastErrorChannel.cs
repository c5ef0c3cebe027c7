/*
 * Turns error reports into analytics events and toast alerts: HTTP request failures are tracked,
 * and most errors are then shown as toasts.
 */
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Interfaces.Client.Logging;
using BelvoVio.Features.Alerts;
using System;
using System.Collections.Generic;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Services
{
    public class ToastErrorChannel : IErrorChannel
    {
        private readonly IEventManager<IEvent> _toaster;

        public ToastErrorChannel(IEventManager<IEvent> toaster)
        {
            _toaster = toaster;
        }

        public void Send(ErrorReport report)
        {
            // Matching is on the error's full text, so an error wrapping an HttpRequestException
            // also matches; the cast then yields null and Code is recorded as null.
            if (report.Error.ToString().Contains("HttpRequestException"))
            {
                var error = report.Error as System.Net.Http.HttpRequestException;
                string eventName = "Http Error";
                Dictionary<string, string> properties = new Dictionary<string, string>();
                properties.Add("Code", error?.Message);
                properties.Add("Tenant", report.Tenant);
                Analytics.TrackEvent(eventName, properties);
            }
            if (report.Error.ToString().Contains("HttpRequestException"))
            {
                // HTTP failures whose text contains 400, 401 or 403 are tracked above but not
                // toasted.
                if (report.Error.ToString().Contains("400") || report.Error.ToString().Contains("401") || report.Error.ToString().Contains("403"))
                {
                    return;
                }
            }
            // Errors mentioning WatchOrchestrator are dropped without a toast.
            if (report.Error.ToString().Contains("WatchOrchestrator"))
            {
                return;
            }
            // Remaining errors are published as an AppError holding their full text.
            _toaster.Publish(new AppError(report.Error.ToString()));
        }
    }
}
