using System;
using System.Reactive.Linq;

using Xamarin.Forms;

using MelnoMex.BelvoVio.Domain;

namespace BelvoVio.Features.Authentication
{
	public partial class LoginPage : ContentPage
	{
		private LoginPageModel _loginBinding;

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

			// Each appearance removes these handlers before adding them, so a single
			// Completed event runs its handler once.
			_loginBinding = binding;
			TenantEntry.Completed -= OnTenantCompleted;
			TenantEntry.Completed += OnTenantCompleted;
			UserEntry.Completed -= OnUserCompleted;
			UserEntry.Completed += OnUserCompleted;
			PasswordEntry.Completed -= OnPasswordCompleted;
			PasswordEntry.Completed += OnPasswordCompleted;

			base.OnAppearing();
		}

		private void OnTenantCompleted(object sender, EventArgs e)
		{
			UserEntry.Focus();
		}

		private void OnUserCompleted(object sender, EventArgs e)
		{
			PasswordEntry.Focus();
		}

		private void OnPasswordCompleted(object sender, EventArgs e)
		{
			_loginBinding.LoginCommand.Execute(null);
		}
    }
}
