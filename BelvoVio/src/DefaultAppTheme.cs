/*
 * Supplies the app's visual theme through IAppTheme, and an Autofac module registers it as one
 * shared instance per container. Most colours and the font styles are forwarded on each read to
 * AppConst, so they follow later changes there. The size values are fixed when the object is
 * built. Most Style properties build a fresh Style on each get and pick values per platform
 * through Device.OS.
 */
using System;

using Xamarin.Forms;
using Autofac;

namespace BelvoVio
{
    /// <summary>
    /// Autofac calls Load once while the container is being built; the registration below is its
    /// only effect.
    /// </summary>
    public class ThemeModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder cb)       
        {            
            // AsImplementedInterfaces exposes the theme only through its interfaces, such as
            // IAppTheme, not as DefaultAppTheme. SingleInstance gives every resolver in the
            // container the same object.
            cb.RegisterType<DefaultAppTheme>().AsImplementedInterfaces().SingleInstance();
            base.Load(cb);
        }
    }

    [Obsolete("use AppTheme static class now for all themeing")]
    public class DefaultAppTheme : IAppTheme
    {
        /// <summary>
        /// The Int values are set first because the GridLength fields are built from them.
        /// GridLength is a struct, so later assigning DividerHeightInt or RowHeightInt does not
        /// update DividerHeight or RowHeight. MassiveFont has no setter, so it keeps the
        /// AppConst.MassiveFontSize value from construction even if that field changes later.
        /// </summary>
        public DefaultAppTheme()
        {
            DividerHeightInt = 1;
            RowHeightInt = 45;
            MassiveFont = AppConst.MassiveFontSize;

            DividerHeight = new GridLength(DividerHeightInt);
            RowHeight = new GridLength(RowHeightInt);
        }

        /// <summary>
        /// Each colour property reads the AppConst property on every access instead of caching it.
        /// </summary>
        public Color BackgroundLightLighest=> AppConst.LightestGray;

        public Color BackgroundLightLight=>AppConst.LightLightGray;

        public Color BackgroundLight => AppConst.LightGray;

        public Color SubTitleColor => AppConst.Maroon;

        public Color AppGreen => AppConst.ButtonGreen;
 
        public Color AppBlue => AppConst.ButtonBlue;

        public Color AppYellow => AppConst.ButtonYellow;

        public Color AppOrange => AppConst.ButtonOrange;
        
        public Color AppRed => AppConst.ButtonRed;

        public Color AppLime => AppConst.ButtonLime;

        public Color KeylineColor => AppConst.LabelGrey;

        public Color HighlightColor => AppConst.SelectedRed;

        public Color SilverColor => AppConst.Silver;

        public Color PageLightBackgroundColor => AppConst.LightLightGray;

        public Color SwitchTintColor => AppConst.SelectedRed;

        public Color SearchBarBackgroundColor => AppConst.MidGray;

        public double DividerHeightInt { get; set; }
        public double RowHeightInt { get; set; }
        public double MassiveFont { get; }

        public GridLength DividerHeight { get; set; }
        public GridLength RowHeight { get; set; }

        /// <summary>
        /// These forward to AppConst, so each read also returns a new Style instance.
        /// </summary>
        public Style Bold => AppConst.Bold;

        public Style Italic => AppConst.Italic;

        public Style UltraLight => AppConst.ExtraLight;

        public Style Light => AppConst.Light;

        //resources
        public string SaveIcon => Device.OS == TargetPlatform.Windows ? "save.png" : "";

        /// <summary>
        /// Built on every get with the platform's Large named size for Label and black text.
        /// </summary>
        public Style MainMenuStyle
        {
            get
            {
                var mainStyle = new Style(typeof(Label));
                mainStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Large, typeof(Label)) });
                mainStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });

                return mainStyle;

            }

        }

        public Style LoginFieldLabel
        {
            get
            {
                var mainStyle = new Style(typeof(Label));

                mainStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
                return mainStyle;
            }
        }


        /// <summary>
        /// Large named font size for Button, white text, and a background taken from
        /// BackgroundLight, which follows AppConst.LightGray.
        /// </summary>
        public Style LoginButton
        {
            get
            {

                var theme = new Style(typeof(Button));
                theme.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Large, typeof(Button)) });
                theme.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.White });
                theme.Setters.Add(new Setter { Property = Button.BackgroundColorProperty, Value = BackgroundLight });

                return theme;
            }
        }

        /// <summary>
        /// iOS buttons get HighlightColor (AppConst.SelectedRed) as their text colour; every other
        /// platform keeps Color.Default.
        /// </summary>
        public Style ButtonStyle
        {
            get
            {
                var setter= Device.OS == TargetPlatform.iOS ? new Setter { Property = Button.TextColorProperty, Value = HighlightColor } :
                    new Setter { Property = Button.TextColorProperty, Value = Color.Default };

                var theme = new Style(typeof(Button));
                theme.Setters.Add(setter);
                return theme;
            }
        }

        /// <summary>
        /// On Android, frames get a 15-unit horizontal margin and a shadow. Elsewhere the margin is
        /// zero and the shadow is off.
        /// </summary>
        public Style CardFrame
        {
            get
            {
                var theme = new Style(typeof(Frame));
                theme.Setters.Add(new Setter
                {
                    Property = Frame.MarginProperty,
                    Value = Device.OS == TargetPlatform.Android ? new Thickness(15, 0) : new Thickness(0, 0)
                });
                theme.Setters.Add(new Setter
                {
                    Property = Frame.HasShadowProperty,
                    Value = Device.OS == TargetPlatform.Android
                });

                return theme;
            }
        }

        /// <summary>
        /// The height is the literal 1, set independently of DividerHeightInt, and the colour is
        /// BackgroundLightLight.
        /// </summary>
        public Style CellDivider
        {
            get
            {
                var theme = new Style(typeof(VisualElement));
                theme.Setters.Add(new Setter
                {
                    Property = VisualElement.HeightRequestProperty,
                    Value = 1
                });
                theme.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = BackgroundLightLight
                });

                return theme;
            }
        }

        /// <summary>
        /// The height is the literal 50, set independently of RowHeightInt, which the constructor
        /// sets to 45.
        /// </summary>
        public Style CellRow
        {
            get
            {
                var theme = new Style(typeof(VisualElement));
                theme.Setters.Add(new Setter
                {
                    Property = VisualElement.HeightRequestProperty,
                    Value = 50
                });
                theme.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = Color.White
                });

                return theme;
            }
        }

    }
}
