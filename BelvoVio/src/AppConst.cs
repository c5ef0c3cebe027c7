/*
 * Holds app-wide static state and presentation values that other code reads directly: reactive
 * subjects for broadcasting events, today's hours and fees totals, colours, icon file names,
 * external app launch addresses and Montserrat label styles. Every member is static and most are
 * settable, so a value assigned anywhere is seen everywhere for the rest of the process.
 * DefaultAppTheme forwards many of its colours and styles to the members here.
 */
using System;
using System.Reactive.Subjects;
using Plugin.LatestVersion.Abstractions;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Features.Apps;
using BelvoVio.Features.Composition;
using Xamarin.Forms;
using System.Collections.Generic;

namespace BelvoVio
{
    public static class AppConst
    {
        public static double MassiveFontSize = 35;
        /// <summary>
        /// A Subject delivers each OnNext only to observers subscribed at that moment and replays
        /// nothing, so late subscribers miss earlier values. Because the setter can swap in a new
        /// instance, observers still subscribed to the old subject stop receiving values. The same
        /// holds for the two subjects below.
        /// </summary>
        public static Subject<bool> WatchSubscription { get; set; } = new Subject<bool>();
        public static Subject<bool> NotificationSubscription { get; set; } = new Subject<bool>();
        public static Subject<MatterNotification> MatterNotificationStream { get; set; } = new Subject<MatterNotification>();
        /// <summary>
        /// HoursForToday stays TimeSpan.Zero and FeesForToday stays 0 until some code assigns them.
        /// </summary>
        public static TimeSpan HoursForToday { get; set; }
        public static decimal FeesForToday { get; set; }
        public static AppType AppVersion { get; set; }

        public static string KeyUserCredentials = "KeyUserCredentials";

        public static Color SplashColor { get; set; } = Color.FromHex("#CF202E");
        public static Color LightestGray { get; set; } = Color.FromRgb(230, 230, 230);
        public static Color MidGray { get; set; } = Color.FromRgb(201, 201, 206);
        public static Color LightLightGray { get; set; } = Color.FromRgb(230, 230, 230);
        public static Color LightGray { get; set; } = Color.FromRgb(215, 215, 215);
        public static Color Maroon { get; set; } = Color.FromRgb(172, 102, 102);
        public static Color NiceBlue { get; set; } = Color.FromRgb(38, 160, 245);
        public static Color Silver { get; set; } = Color.FromRgb(211, 218, 221);
        public static Color ButtonBlue { get; set; } = Color.FromRgb(185, 222, 240);
        public static Color ButtonYellow { get; set; } = Color.FromRgb(232, 226, 139);
        public static Color ButtonGreen { get; set; } = Color.FromRgb(188, 224, 175);
        public static Color ButtonOrange { get; set; } = Color.FromRgb(255, 102, 0);
        public static Color ButtonLightOrange { get; set; } = Color.FromRgb(232, 170, 139);
        public static Color ButtonLime { get; set; } = Color.FromRgb(217, 224, 175);
        public static Color ButtonRed { get; set; } = Color.FromRgb(232, 139, 139);
        public static Color LabelGrey { get; set; } = Color.FromRgb(102, 102, 102);
        public static Color SelectedRed { get; set; } = Color.FromRgb(208, 10, 44);
        public static Color BackgroundGrey { get; set; } = Color.FromRgb(140, 140, 140);

        /// <summary>
        /// Builds a new six-element array on every read from the current Button* colour properties,
        /// so reassigning one of those colours changes later results. A caller that edits the
        /// returned array affects only its own copy.
        /// </summary>
        public static Xamarin.Forms.Color[] MatterColors => new[]
        {
            ButtonBlue,
            ButtonGreen,
            ButtonYellow,
            ButtonLime,
            ButtonLightOrange,
            ButtonRed
        };

        public static string CurrencySymbol { get; set; }
        public static string NotificationToken { get; set; }
        public static ILatestVersion Version { get; set; }
        public static string BundleName { get; set; }

        /// <summary>
        /// Public, non-readonly static arrays: a caller can replace an element or the whole array,
        /// and the change is seen app-wide. Entries are image resource file names.
        /// </summary>
        public static string[] ActivityButtonIcons =
        {
            "caltick.png",
            "calplus.png",
            "calempty.png",
            "house.png",
            "plane.png",
            "users_three_switch.png",
            "stop_watch.png",
            "Timer_Btn_Black.png",
            "cha_round_conversation.png",
            "doc_contract.png",
            "net_computer.png",
            "tim_sand_timer.png",
            "write.png",
            "tel_fixed_call.png",
            "folder.png",
            "users_three_2.png",
            "layers.png",
            "doc_copy.png",
            "doc_notepad.png",
            "doc_resume.png",
            "peo_lawyer_female.png",
            "pre_col_graph.png",
            "sec_court.png",
            "sec_gavel.png",
            "sec_scales_justice.png",
            "tel_headset_male.png",
            "use_male_fem.png",
            "dri_cup_tea.png",
            "ema_contacts.png",
            "ema_send_2.png",
            "tel_headset.png",
            "fit_golf_swing.png",
            "cha_q_a.png",
            "db_databases.png",
            "doc_box.png",
            "doc_layers.png",
            "doc_lever_arch.png",
            "doc_pile.png",
            "ema_plane.png",
            "fin_coin_dollar.png",
            "fin_coin_sterling.png",
            "fin_notes_coins.png",
            "fin_note_dollar.png",
            "loc_binoculars_2.png",
            "loc_map_route.png",
            "loc_search_tick.png",
            "pre_bar_stacked_graph.png",
            "pre_laptop_charts.png",
            "tel_fixed_receive.png",
            "tim_calendar.png",
            "ui_bullets.png",
            "ui_tiles.png",
            "use_user_chat.png",
            "veh_car.png"
        };

        public static string[] DocIcons =
        {
            "msg.png",
            "aac.png",
            "ai.png",
            "avi.png",
            "bmp.png",
            "cad.png",
            "cdr.png",
            "css.png",
            "dat.png",
            "dll.png",
            "dmg.png",
            "doc.png",
            "eps.png",
            "fla.png",
            "flv.png",
            "gif.png",
            "html.png",
            "indd.png",
            "iso.png",
            "jpg.png",
            "js.png",
            "midi.png",
            "mov.png",
            "mp3.png",
            "mpg.png",
            "pdf.png",
            "php.png",
            "png.png",
            "ppt.png",
            "ps.png",
            "psd.png",
            "raw.png",
            "sql.png",
            "svg.png",
            "tif.png",
            "txt.png",
            "wmv.png",
            "xls.png",
            "xml.png",
            "zip.png"
        };

        /// <summary>
        /// This name is also an entry in DocIcons.
        /// </summary>
        public static string MissingIcon = "doc.png";

        /// <summary>
        /// Whole hours come from Math.Floor(TotalHours), so days fold into the hour count instead
        /// of wrapping; the minutes come from the minutes component, padded to two digits. For
        /// example, 1 day 2 hours 5 minutes gives TotalHours 26.08, so the result is "26:05".
        /// </summary>
        public static string FormatTimespanAsLongHours(TimeSpan time) =>
            $"{Math.Floor(time.TotalHours)}:{time:mm}";

        /// <summary>
        /// TimeSpan custom format in which the colon has to be escaped. "h" is only the hours
        /// component (0 to 23), so days are dropped: 26 hours 5 minutes formats as "2:05", unlike
        /// FormatTimespanAsLongHours.
        /// </summary>
        public static string TimeFormatString = "h\\:mm";

        /// <summary>
        /// Four colours kept as hex strings, not Color values, so consumers must convert them
        /// themselves.
        /// </summary>
        public static string[] ActivityButtonColors =
        {
            "#bde0af",
            "#d9e0af",
            "#b9def0",
            "#e8e28b"
        };

        /// <summary>
        /// Each entry's App matches its key and carries separate Android and iOS addresses; only
        /// Email differs between the two platforms. The collection initializer calls Add, so a
        /// repeated key would throw while the class is being initialised.
        /// </summary>
        public static Dictionary<ExternalAppType, ExternalApp> Apps { get; set; } = new Dictionary<ExternalAppType, ExternalApp>
        {
            {
                ExternalAppType.Web,
                new ExternalApp {App = ExternalAppType.Web, AndroidUrl = "https://vendor.example", IosUrl = "https://vendor.example"}
            },
            {
                ExternalAppType.Email,
                new ExternalApp {App = ExternalAppType.Email, AndroidUrl = "mailto", IosUrl = "mailto:_"}
            },
            {
                ExternalAppType.Skype,
                new ExternalApp {App = ExternalAppType.Skype, AndroidUrl = "ms-sfb://start", IosUrl = "ms-sfb://start"}
            },
            {
                ExternalAppType.EverNote,
                new ExternalApp {App = ExternalAppType.EverNote, AndroidUrl = "evernote:///view", IosUrl = "evernote:///view"}
            },
            {
                ExternalAppType.OneNote,
                new ExternalApp {App = ExternalAppType.OneNote, AndroidUrl = "onenote:https://", IosUrl = "onenote:https://"}
            },
            {
                ExternalAppType.Zoom,
                new ExternalApp {App = ExternalAppType.Zoom, AndroidUrl = "zoomus://", IosUrl = "zoomus://"}
            }
        };

        /// <summary>
        /// Thickness arguments are left, top, right, bottom, so the extra space is at the top.
        /// </summary>
        public static Thickness PopupPadding = new Thickness(10, 60, 10, 10);

        /// <summary>
        /// Each read builds a new Style, so callers never share one instance. Device.OnPlatform
        /// takes iOS, Android and Windows Phone values in that order: iOS gets the plain font name,
        /// and the other two get a "file#family" reference. The three styles below follow the same
        /// pattern.
        /// </summary>
        public static Style Bold => new Style(typeof(Label))
        {
            Setters = { new Setter { Property = Label.FontFamilyProperty, Value = Device.OnPlatform("Montserrat-Medium", "Montserrat-Medium.ttf#Montserrat-Medium", "Montserrat-Medium.ttf#Montserrat-Medium") } }

        };

        public static Style ExtraLight => new Style(typeof(Label))
        {
            Setters = { new Setter { Property = Label.FontFamilyProperty, Value = Device.OnPlatform("Montserrat-ExtraLight", "Montserrat-ExtraLight.ttf#Montserrat-ExtraLight", "Montserrat-ExtraLight.ttf#Montserrat-ExtraLight") } }

        };

        public static Style Italic => new Style(typeof(Label))
        {
            Setters = { new Setter { Property = Label.FontFamilyProperty, Value = Device.OnPlatform("Montserrat-Italic", "Montserrat-Italic.ttf#Montserrat-Italic", "Montserrat-Italic.ttf#Montserrat-Italic") } }

        };

        public static Style Light => new Style(typeof(Label))
        {
            Setters = { new Setter { Property = Label.FontFamilyProperty, Value = Device.OnPlatform("Montserrat-Light", "Montserrat-Light.ttf#Montserrat-Light", "Montserrat-Light.ttf#Montserrat-Light") } }

        };
    }
}
