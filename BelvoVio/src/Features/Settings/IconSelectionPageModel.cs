/*
 * Backs a page that shows a grid of icons and reports which one the user chooses. Configure takes
 * the icon list and colour from a Cfg, falls back to defaults when either is null, and builds one
 * cell per icon, all with the same colour. The constructor sets the page title and sizes the grid
 * to the main page's width. Show builds the command that turns an executed cell into an
 * IconSelected action. Cells exist only after Configure runs, and the command exists only after
 * Show runs.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using Xamarin.Forms;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Settings
{

    public class IconSelectionPageModel : RxnViewModel, IViewModelWithCfg<IconSelectionPageModel.Cfg>
    {
        public class IconCell
        {
            public string Icon { get; set; }
            public string Color { get; set; }
        }
        
        /// <summary>
        /// Carries only the chosen cell's icon string, not its colour.
        /// </summary>
        public class IconSelected : IUserAction
        {
            public string Icon { get; private set; }

            public IconSelected(string icon)
            {
                Icon = icon;
            }
        }

        private ICommand _iconSelectedCommand;

        public ICommand IconSelectedCommand
        {
            get => _iconSelectedCommand;
            private set
            {
                // Equals compares references here, so setting the same command instance again
                // raises no change notification.
                if( Equals( _iconSelectedCommand, value ) )
                    return;

                _iconSelectedCommand = value;
                OnPropertyChanged("IconSelectedCommand");
            }
        }

        private IconCell[] _iconCells;

        public IconCell[] IconCells
        {
            get => _iconCells;
            private set 
            {
                // Arrays compare by reference, so a new array with identical icons still raises a
                // change for IconCells.
                if( Equals( IconCells, value ) )
                    return;

                _iconCells = value;
                OnPropertyChanged("IconCells");
            }
        }

        private string _color;

        public string Color
        {
            get => _color;
            private set 
            {
                if( String.Equals( _color, value ) )
                    return;

                _color = value;
                OnPropertyChanged("Color");
            }
        }
        
        private double _activityGridWidth;

        public double ActivityGridWidth
        {
            get => _activityGridWidth;
            private set 
            {
                if( _activityGridWidth == value )
                    return;

                _activityGridWidth = value;
                OnPropertyChanged("ActivityGridWidth");
            }
        }
        
        private string[] _iconList;

        private string[] _icons
        {
            get => _iconList;
            set 
            {
                if( Equals( _icons, value ) )
                    return;

                _iconList = value;
                OnPropertyChanged("_icons");
            }
        }

        public void Configure( Cfg cfg )
        {
            // A null list falls back to AppConst.ActivityButtonIcons, but an empty array is kept
            // and yields no cells.
            _icons = cfg.IconsToDisplay ?? AppConst.ActivityButtonIcons;
            Color = cfg.IconColor ?? "#FFFFFF";
            // Each cell copies Color as it stands now; for two icons and a null IconColor, both
            // cells get "#FFFFFF".
            IconCells = _icons.Select(s => new IconCell { Icon = s, Color = Color } ).ToArray();
        }

        public class Cfg : PropertiesBasedCfg
        {
            public string[] IconsToDisplay { get; set; }
            public string IconColor { get; set; }
        }
        
        public IconSelectionPageModel(
            AppController app,
            INavigationService<IRxnPageModel> nav
        ) : base( app, nav )
        {
            PageTitle = "Select Icon";
            // The width is read once here and is not updated by any code in this class afterwards.
            ActivityGridWidth = Application.Current.MainPage.Width;
        }
        
        public override IDisposable Show()
        {
            var disposable = new CompositeDisposable();
            
            // The command is rebuilt on each Show; the setter notifies only when the new instance
            // differs from the old one.
            IconSelectedCommand = _publish
                .OnExecute( ( IconCell icon ) => new IconSelected( icon.Icon ), null );
            
            return disposable;
        }
    }
}
