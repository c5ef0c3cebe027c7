/*
 * Validates a lead form when its submit menu item is tapped, and runs the bound page model's
 * submit command only if all five checked inputs are filled. Empty inputs turn light coral, filled
 * ones reset to white, and focus moves to the first empty one in check order. The model is read
 * from BindingContext only at submit time.
 */
using System;
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Leads
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateLeadPage : RvContentPage
    {
        public CreateLeadPage()
        {
            InitializeComponent();

            ((MenuItem)submitButton).Command = new Command(OnSubmit);
        }

        private void OnSubmit()
        {
            // Stays true until the first empty field is found, so later empty fields are
            // highlighted but do not take focus. It also decides whether submission runs.
            var ok = true;

            if (nature.Text.IsNullOrWhitespace())
            {
                nature.BackgroundColor = Color.LightCoral;
                if (ok)
                {
                    nature.Focus();
                    ok = false;
                }
            }
            else
            {
                nature.BackgroundColor = Color.White;
            }

            if (firstName.Text.IsNullOrWhitespace())
            {
                firstName.BackgroundColor = Color.LightCoral;
                if (ok)
                {
                    firstName.Focus();
                    ok = false;
                }
            }
            else
            {
                firstName.BackgroundColor = Color.White;
            }

            if (lastName.Text.IsNullOrWhitespace())
            {
                lastName.BackgroundColor = Color.LightCoral;
                if (ok)
                {
                    lastName.Focus();
                    ok = false;
                }
            }
            else
            {
                lastName.BackgroundColor = Color.White;
            }

            if (email.Text.IsNullOrWhitespace())
            {
                email.BackgroundColor = Color.LightCoral;
                if (ok)
                {
                    email.Focus();
                    ok = false;
                }
            }
            else
            {
                email.BackgroundColor = Color.White;
            }

            // This picker counts as empty when nothing is selected, rather than by its text.
            if (source.SelectedItem == null)
            {
                source.BackgroundColor = Color.LightCoral;
                if (ok)
                {
                    source.Focus();
                    ok = false;
                }
            }
            else
            {
                source.BackgroundColor = Color.White;
            }

            if (ok)
            {
                // The cast throws if BindingContext is set to any other type.
                var model = (CreateLeadPageModel)BindingContext;

                // Honours the command's own CanExecute rule after the field checks pass.
                if (model.SubmitLeadCommand.CanExecute(null))
                {
                    model.SubmitLeadCommand.Execute(null);
                }
            }
        }
    }
}
