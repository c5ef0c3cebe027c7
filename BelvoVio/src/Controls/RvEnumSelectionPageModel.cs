/*
 * Holds the state for choosing one member of an enum type. Configure takes a Cfg and sets the
 * title and default name, then builds one EnumItem for each enum member not excluded, marking the
 * one equal to DefaultValue. Show creates SelectedCommand, which turns a chosen item back into its
 * integer value and returns it wrapped in an EnumSelected action. The command reads the Cfg stored
 * by Configure, so Configure has to run before a selection executes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Input;
using MelnoMex.Common.Client;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;


namespace BelvoVio.Controls
{
    public class RvEnumSelectionPageModel : OutputViewModel, IViewModelWithCfg<RvEnumSelectionPageModel.Cfg>
    {
        private string _selectedItem;
        private List<EnumItem> _items;
        private ICommand _selectedCommand;
        /// <summary>
        /// Kept so that Show's command can parse titles against the configured enum type.
        /// </summary>
        private Cfg _currentCfg;
        
        public string SelectedItem
        {
            get { return _selectedItem; }
            private set
            {
                if (string.Equals(_selectedItem, value)) { return; }
                _selectedItem = value;
                OnPropertyChanged();
            }
        }

        public List<EnumItem> Items
        {
            get { return _items; }
            private set
            {
                if (Equals(Items, value))
                {
                    return;
                }

                _items = value;
                OnPropertyChanged();
            }
        }

        public ICommand SelectedCommand
        {
            get { return _selectedCommand; }
            private set
            {
                if (Equals(_selectedCommand, value))
                {
                    return;
                }
                _selectedCommand = value;
                OnPropertyChanged();
            }
        }

        public RvEnumSelectionPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
        }

        public class Cfg : PropertiesBasedCfg
        {
            public string Title { get; set; }
            
            public int DefaultValue { get; set; }
            
            public Type EnumType { get; set; }
            
            public List<object> ExcludedValues { get; set; }
        }

        public void Configure(Cfg cfg)
        {
            Ensure.NotNull(cfg.EnumType, "Need an enumType value sorry");
            _currentCfg = cfg;
            
            PageTitle = cfg.Title;
            // Enum.GetName returns null when no member has DefaultValue.
            SelectedItem = Enum.GetName(cfg.EnumType, cfg.DefaultValue);

            Items = new List<EnumItem>();
            // Enum.GetValues yields boxed enum values, so ExcludedValues entries only match if
            // they are values of that same enum; a plain int 2 does not equal a boxed member whose
            // value is 2.
            foreach (var genderType in Enum.GetValues(cfg.EnumType))
            {
                // A null ExcludedValues list excludes nothing.
                if (cfg.ExcludedValues?.Contains(genderType) ?? false)
                {
                    continue;
                }

                // A member named Not_Set gets the title "Not Set". The (int) cast unboxes the
                // value, so it needs an enum whose underlying type is int.
                var newGender = new EnumItem
                {
                    Title = Enum.GetName(cfg.EnumType, genderType).Replace("_", " "),
                    SelectedItem = cfg.DefaultValue == (int)genderType ? " ✔ " : "  ",
                };
                Items.Add(newGender);
            }
        }

        public override IDisposable Show()
        {
            // The handler returns null for a parameter that is not an EnumItem, and otherwise
            // returns an EnumSelected.
            SelectedCommand = _publish.OnExecute(selectItem =>
            {
                var item = selectItem as EnumItem;

                if (item == null)
                {
                    return null;
                }

                SelectedItem = item.SelectedItem;
                // The underscore replacement from Configure is undone before parsing, so "Not Set"
                // parses as Not_Set and Result holds that member's integer value.
                return new EnumSelected(new EnumSelection
                {
                    EnumType = _currentCfg.EnumType,
                    Result = (int)Enum.Parse(_currentCfg.EnumType, item.Title.Replace(" ","_"))
                });
            });
            
            // Nothing is torn down on dispose, and SelectedCommand stays assigned.
            return Disposable.Empty;
        }

        public class EnumSelected : IUserAction, IAction, IEvent
        {
            public EnumSelection Selection { get; set; }

            public EnumSelected(EnumSelection selection)
            {
                Selection = selection;
            }
        }
        /// <summary>
        /// EnumType travels with Result so a receiver can tell which enum the integer belongs to.
        /// </summary>
        public class EnumSelection
        {
            public int Result { get; set; }
            public Type EnumType { get; set; }
        }

        public class EnumItem
        {
            public string Title { get; set; }
            public string SelectedItem { get; set; }
        }
    }
}
