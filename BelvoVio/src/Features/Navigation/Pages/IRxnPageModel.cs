/*
 * Lifecycle contract for a page model: create, sleep and wake, show and hide, plus resource
 * management and disposal. Show returns an IDisposable directly, while ShowLongRunning delivers
 * one through an observable.
 */
using BelvoVio.GraphQL.Client.Models.Matter;
using System;
using MelnoMex.Interfaces.Client;
using BelvoVio.GraphQL.Client.Models.Party;

namespace BelvoVio.Features.Navigation.Pages
{
    public interface IRxnPageModel : IManageResources, IDisposable
    {
        void Create();
        void Sleep();
        void Wake();
        void BackgroundShow();
        IDisposable Show();
        IObservable<IDisposable> ShowLongRunning();
        void Hide();
    }
}
