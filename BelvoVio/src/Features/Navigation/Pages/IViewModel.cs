/*
 * Minimal view-model contract with a loading flag, show and hide; IViewModelWithCfg adds Configure
 * with a typed configuration.
 */
using System;

namespace BelvoVio.Features.Navigation.Pages
{
    public interface IViewModel
    {
        bool IsLoading { get; }

        IDisposable Show();
        void Hide();
    }

    public interface IViewModelWithCfg<in TCfg> : IViewModel where TCfg : ICfgFromUrl
    {
        void Configure(TCfg cfg);
    }
}
