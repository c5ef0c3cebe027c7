using Xamarin.Forms;
using MelnoMex.Common.Client.Extensions.System;
using BelvoVio.Features.Matters;
using Autofac;

namespace BelvoVio
{
    /// <summary>
    /// Registers nothing. BelvoVioConnectModule loads PhoneNavigationModule, not this one.
    /// </summary>
    public class TabletNavigationModule : Module
    {
        protected override void Load (ContainerBuilder cb) {

            

            base.Load (cb);
        }
    }
}
