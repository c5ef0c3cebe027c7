using System;
using System.Reactive.Linq;

using Xamarin.Forms;

using MelnoMex.BelvoVio.Domain;

namespace BelvoVio.Features.Authentication
{
	public partial class LoginPage : ContentPage
	{
		/// <summary>
		/// InitializeComponent runs on a later UI-scheduler pass, so right after construction the
		/// named entries are still null and the page has no XAML content.
		/// </summary>
		public LoginPage()
		{
            // After I moved this from the App page, it wouldn't load until I backed
            // out of the app then reloaded it. I decided to put a delay in here
            // so it wouldn't cause any problems.
			RxRvApp.UIScheduler.Schedule(DateTime.Now, (time, scheduler) =>
			{
				InitializeComponent();
				return new System.Reactive.Disposables.CompositeDisposable();
			});
		}

		protected override void OnAppearing()
		{
			// BindingContext must already be a LoginPageModel here, or this cast throws.
			var binding = (LoginPageModel)BindingContext;

			// Each appearance adds these handlers again, so after returning to the page a single
			// Completed event runs its handler once per appearance.
			TenantEntry.Completed += (sender, e) => UserEntry.Focus();
			UserEntry.Completed += (sender, e) => PasswordEntry.Focus();
			PasswordEntry.Completed += (sender, e) => binding.LoginCommand.Execute(null);

			base.OnAppearing();
		}
    }
}
