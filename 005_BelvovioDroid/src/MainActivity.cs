using Android.App;
using Android.OS;

namespace BelvoVio.Droid
{
    /// <summary>
    /// The activity Android launches. Forms is set up before BaseActivity builds the app, and the
    /// app BaseActivity built is then shown.
    /// </summary>
    [Activity(Label = "BelvoVio", MainLauncher = true)]
    public class MainActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            base.OnCreate(savedInstanceState);
            LoadApplication(Xamarin.Forms.Application.Current);
        }
    }
}
