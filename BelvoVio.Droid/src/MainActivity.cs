using Android.App;
using Android.OS;

namespace BelvoVio.Droid
{
    /// <summary>
    /// The activity Android launches. Forms is set up and the host given the app's files folder
    /// before BaseActivity builds the app, and the app BaseActivity built is then shown.
    /// </summary>
    [Activity(Label = "BelvoVio", MainLauncher = true)]
    public class MainActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            AppHost.Instance.DataFolder = FilesDir.AbsolutePath;
            base.OnCreate(savedInstanceState);
            LoadApplication(Xamarin.Forms.Application.Current);
        }
    }
}
