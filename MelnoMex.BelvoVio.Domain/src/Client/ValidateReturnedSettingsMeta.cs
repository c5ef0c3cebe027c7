/*
 * After a settings request returns, it writes a warning for each entry of metadata that carries an
 * exception.
 */
using System;
using System.Linq;
using MelnoMex.BelvoVio.Client.App;
using MelnoMex.Interfaces.Client.Commands;
using MelnoMex.Interfaces.Client.IoC;

namespace MelnoMex.BelvoVio.Domain.Client
{
    public class ValidateReturnedSettingsMeta<T> : IPostRequestHandler<T, SettingMeta[]>
    {
        private readonly IApplicationContainer _reporter; 

        public ValidateReturnedSettingsMeta(IApplicationContainer reporter)
        {
            _reporter = reporter;
        }

        public void Handle(T request, SettingMeta[] response)
        {
            // Only entries whose reads failed produce warnings, and nothing is thrown. The
            // response must not be null.
            foreach (var s in response.Where(s => s.Exception != null))
            {
                _reporter.OnWarning("The configuration is incorrect for setting: {0} -> {1}", s.Name, s.Exception);
            }
        }
    }
}
