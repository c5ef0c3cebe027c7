using System;
using System.Collections.Generic;
using System.Windows.Input;
using MelnoMex.Interfaces.Client;
using Xamarin.Forms;

namespace BelvoVio.Features.Navigation.Pages
{
    /// <summary>
    /// The app's page. BackCommand, when set and able to run, replaces the platform's back (the
    /// hardware button and the toolbar's Up).
    /// </summary>
    public class RvContentPage : ContentPage, IManageResources
    {
        public static readonly BindableProperty BackCommandProperty =
            BindableProperty.Create(nameof(BackCommand), typeof(ICommand), typeof(RvContentPage));

        public ICommand BackCommand
        {
            get { return (ICommand)GetValue(BackCommandProperty); }
            set { SetValue(BackCommandProperty, value); }
        }

        private readonly List<IDisposable> _managedResources = new List<IDisposable>();

        /// <summary>
        /// Collects disposables that are released together in Dispose.
        /// </summary>
        public void OnDispose(IDisposable me)
        {
            _managedResources.Add(me);
        }

        public void Dispose()
        {
            _managedResources.DisposeAll();
            _managedResources.Clear();
        }
    }
}
