/*
 * Loading screen built entirely in code, with a full-screen splash image and a running white
 * spinner layered over it.
 */
using Xamarin.Forms;

namespace BelvoVio.Features.Authentication
{
  public class SplashPage : ContentPage
  {
    public SplashPage()
    {
      // Both children sit in the grid's single default cell, so the later spinner draws on top of
      // the image, shifted slightly left and up from centre.
      var grid = new Grid
      {
        BackgroundColor = AppConst.SplashColor,
        VerticalOptions = LayoutOptions.FillAndExpand,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        Children =
        {
          new Image{ Source= "splash.png", Aspect = Aspect.AspectFill, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand},
          new ActivityIndicator
            {
              IsRunning = true,
              HorizontalOptions = LayoutOptions.Center,
              VerticalOptions = LayoutOptions.Center,
              Color = Color.White,
              TranslationX = -6,
              TranslationY = -3
            }
        }
      };
      Content = grid;
    }
  }
}
