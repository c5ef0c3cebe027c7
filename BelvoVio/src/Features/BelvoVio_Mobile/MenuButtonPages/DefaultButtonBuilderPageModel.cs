/*
 * Lets the user edit one menu button, either a regular activity button or a connect button that
 * points at a matter tab, and hands back the result as a SaveAction. Configure must run before the
 * page is used: it copies the Cfg values into the bindable properties and places the color
 * carousel. Show then builds the commands, which produce save, color-change or navigation actions
 * through _publish.OnExecute. SetupReactions handles the replies from the icon, matter and party
 * pickers by popping the picker and writing the choice back. Every reaction is added to the
 * disposable that Show returns, so disposing it on hide stops them all.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Features.Matters.MatterList;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Parties.PartiesList;
using BelvoVio.Features.Settings;
using BelvoVio.Features.BelvoVio_Mobile.Notes;
using BelvoVio.Common;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Party;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages
{
  public class DefaultButtonBuilderPageModel : RxnViewModel, IViewModelWithCfg<DefaultButtonBuilderPageModel.Cfg>
  {
    private bool _showMatterSelection;
    private bool _showClientSelection;
    private string _editorTitle;
    private string _color;
    private string _leftColor;
    private string _rightColor;
    private string _activityIcon;
    /// <summary>
    /// Copied from Cfg and echoed back in SaveAction unchanged, so the caller can tell which slot
    /// was edited.
    /// </summary>
    public int ArrayPosition;
    /// <summary>
    /// Index of Color in AppConst.ActivityButtonColors, or -1 when Color is not in that array.
    /// </summary>
    public int ColorPosition;
    private MenuButton _currentButton;
    private MatterSummary _currentMatter;
    private PartySummary _currentParty;
    private NoteVisibility _noteVisibility;
    private MenuButtonType _type;
    private MatterTabs _connectType;
    private ICommand _saveCommand;
    private ICommand _iconCommand;
    private ICommand _matterCommand;
    private ICommand _clientCommand;
    private ICommand _changeColorCommand;
    private bool _forConnect;
    private string _connectTypeString;

    public bool ShowMatterSelection
    {
      get => _showMatterSelection;
      private set
      {
        if (_showMatterSelection == value) return;
        _showMatterSelection = value;
        OnPropertyChanged(nameof(ShowMatterSelection));
      }
    }

    public bool ShowClientSelection
    {
      get => _showClientSelection;
      private set
      {
        if (_showClientSelection == value) return;
        _showClientSelection = value;
        OnPropertyChanged(nameof(ShowClientSelection));
      }
    }

    public string EditorTitle
    {
      get => _editorTitle;
      set
      {
        if (string.Equals(_editorTitle, value)) return;
        _editorTitle = value;
        OnPropertyChanged(nameof(EditorTitle));
      }
    }

    public string Color
    {
      get => _color;
      private set
      {
        if (string.Equals(_color, value)) return;
        _color = value;
        OnPropertyChanged(nameof(Color));
      }
    }

    public string LeftColor
    {
      get => _leftColor;
      private set
      {
        if (string.Equals(_leftColor, value)) return;
        _leftColor = value;
        OnPropertyChanged(nameof(LeftColor));
      }
    }

    public string RightColor
    {
      get => _rightColor;
      private set
      {
        if (string.Equals(_rightColor, value)) return;
        _rightColor = value;
        OnPropertyChanged(nameof(RightColor));
      }
    }

    public string ActivityIcon
    {
      get => _activityIcon;
      set
      {
        if (string.Equals(_activityIcon, value)) return;
        _activityIcon = value;
        OnPropertyChanged(nameof(ActivityIcon));
      }
    }

    public MenuButton CurrentButton
    {
      get => _currentButton;
      private set
      {
        if (Equals(_currentButton, value)) return;
        _currentButton = value;
        OnPropertyChanged(nameof(CurrentButton));
      }
    }

    public MatterSummary CurrentMatter
    {
      get => _currentMatter;
      private set
      {
        if (Equals(_currentMatter, value)) return;
        _currentMatter = value;
        // MatterTitle is derived from CurrentMatter, so its change is raised here to keep bound
        // text in step.
        OnPropertyChanged(nameof(MatterTitle));
        OnPropertyChanged(nameof(CurrentMatter));
      }
    }

    public PartySummary CurrentParty
    {
      get => _currentParty;
      private set
      {
        if (Equals(_currentParty, value)) return;
        _currentParty = value;
        // ClientName is derived from CurrentParty, so its change is raised here as well.
        OnPropertyChanged(nameof(ClientName));
        OnPropertyChanged(nameof(CurrentParty));
      }
    }

    /// <summary>
    /// Shows "None" when no matter is chosen or its title is blank.
    /// </summary>
    public string MatterTitle => CurrentMatter != null && !CurrentMatter.Title.IsNullOrWhitespace() ? CurrentMatter.Title : "None";

    public string ClientName => CurrentParty != null && !CurrentParty.FormattedName.IsNullOrWhitespace() ? CurrentParty.FormattedName : "None";

    public NoteVisibility NoteVisibility
    {
      get => _noteVisibility;
      set
      {
        if (_noteVisibility == value) return;
        _noteVisibility = value;
        OnPropertyChanged(nameof(NoteVisibility));
      }
    }

    /// <summary>
    /// The two choices offered for NoteVisibility; on save, Internal_Note becomes ForInternalUse =
    /// true.
    /// </summary>
    public object[] NoteOptions => new object[] { NoteVisibility.Internal_Note, NoteVisibility.Message };

    public MenuButtonType Type
    {
      get => _type;
      private set
      {
        if (_type == value) return;
        _type = value;
        OnPropertyChanged(nameof(Type));
      }
    }

    public MatterTabs ConnectType
    {
      get => _connectType;
      set
      {
        if (_connectType == value) return;
        _connectType = value;
        OnPropertyChanged(nameof(ConnectType));
      }
    }

    public ICommand SaveCommand
    {
      get => _saveCommand;
      private set
      {
        if (Equals(_saveCommand, value)) return;
        _saveCommand = value;
        OnPropertyChanged(nameof(SaveCommand));
      }
    }

    public ICommand IconCommand
    {
      get => _iconCommand;
      private set
      {
        if (Equals(_iconCommand, value)) return;
        _iconCommand = value;
        OnPropertyChanged(nameof(IconCommand));
      }
    }

    public ICommand MatterCommand
    {
      get => _matterCommand;
      private set
      {
        if (Equals(_matterCommand, value)) return;
        _matterCommand = value;
        OnPropertyChanged(nameof(MatterCommand));
      }
    }

    public ICommand ClientCommand
    {
      get => _clientCommand;
      private set
      {
        if (Equals(_clientCommand, value)) return;
        _clientCommand = value;
        OnPropertyChanged(nameof(ClientCommand));
      }
    }

    public ICommand ChangeColorCommand
    {
      get => _changeColorCommand;
      private set
      {
        if (Equals(_changeColorCommand, value)) return;
        _changeColorCommand = value;
        OnPropertyChanged(nameof(ChangeColorCommand));
      }
    }

    public bool ForConnect
    {
      get => _forConnect;
      set
      {
        if (_forConnect == value) return;
        _forConnect = value;
        OnPropertyChanged(nameof(ForConnect));
      }
    }

    public string ConnectTypeString
    {
      get => _connectTypeString;
      set
      {
        if (string.Equals(_connectTypeString, value)) return;
        _connectTypeString = value;
        OnPropertyChanged(nameof(ConnectTypeString));
      }
    }

    public DefaultButtonBuilderPageModel(
      AppController app,
      INavigationService<IRxnPageModel> nav)
      : base(app, nav)
    {
      Icon = "DefinitelyNotAnIcon";
    }

    /// <summary>
    /// A non-null ConnectButton selects connect mode, and in that mode Button and Type are not
    /// read.
    /// </summary>
    public void Configure(DefaultButtonBuilderPageModel.Cfg cfg)
    {
      if (cfg.ConnectButton == null)
      {
        ForConnect = false;
        // A NewButton request gets a fresh button marked for internal use, so NoteVisibility
        // starts at Internal_Note. Any other type edits cfg.Button itself, or an empty button when
        // none is given.
        if (cfg.Button?.Type == MenuButtonType.NewButton)
          CurrentButton = new MenuButton { ForInternalUse = true };
        else
          CurrentButton = cfg.Button ?? new MenuButton();
        ActivityIcon = CurrentButton.Icon;
        EditorTitle = CurrentButton.Title;
        ArrayPosition = cfg.ArrayPosition;
        // Buttons without a color start on the first palette color.
        Color = CurrentButton.Color ?? AppConst.ActivityButtonColors[0];
        if (CurrentButton.ActivityInfo != null)
          CurrentMatter = CurrentButton.ActivityInfo.DefaultMatter;
        CurrentParty = CurrentButton.DefaultParty;
        Type = cfg.Type;
        // File_Note shows the matter picker and Client_Note shows the client picker; every other
        // type shows neither.
        ShowMatterSelection = cfg.Type == MenuButtonType.File_Note;
        ShowClientSelection = cfg.Type == MenuButtonType.Client_Note;
        NoteVisibility = CurrentButton.ForInternalUse ? NoteVisibility.Internal_Note : NoteVisibility.Message;
        // The enum name becomes the page title with underscores turned into spaces, for example
        // Client_Note becomes "Client Note".
        PageTitle = Enum.GetName(typeof (MenuButtonType), cfg.Type).Replace('_', ' ');
      }
      else
      {
        ForConnect = true;
        ActivityIcon = cfg.ConnectButton.Icon;
        EditorTitle = cfg.ConnectButton.Title;
        ArrayPosition = cfg.ArrayPosition;
        Color = cfg.ConnectButton.Color ?? AppConst.ActivityButtonColors[0];
        ConnectType = cfg.ConnectButton.Type;
        // The tab name becomes a display label. Summary, Notes and Data are renamed; every other
        // tab keeps its enum name with spaces.
        ConnectTypeString = ConnectType.ToString().Replace('_', ' ');
        switch (ConnectTypeString)
        {
          case "Summary":
            ConnectTypeString = "Financials";
            break;
          case "Notes":
            ConnectTypeString = "Messages";
            break;
          case "Data":
            ConnectTypeString = "Matter Details";
            break;
        }
      }
      // Worked case: with five colors and Color at index 0, left is index 4 and right is index 1.
      // If Color is not in the palette, the position is -1, so left is index 3 and right is index
      // 0.
      ColorPosition = Array.IndexOf(AppConst.ActivityButtonColors, Color);
      LeftColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition - 1, AppConst.ActivityButtonColors.Length)];
      RightColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition + 1, AppConst.ActivityButtonColors.Length)];
    }

    public override IDisposable Show()
    {
      CompositeDisposable onHide = new CompositeDisposable();
      // Regular mode writes the edited values back into CurrentButton, which is the cfg.Button
      // instance unless a new or empty button was made, and returns it. Connect mode returns a new
      // ConnectMenuButton instead.
      SaveCommand = _publish.OnExecute<DefaultButtonBuilderPageModel.SaveAction>(_ =>
      {
        if (!ForConnect)
        {
          CurrentButton.Title = EditorTitle;
          CurrentButton.Color = Color;
          CurrentButton.Icon = ActivityIcon;
          CurrentButton.Type = Type;
          // The default party is kept only for client-selection buttons and is cleared for all
          // others.
          CurrentButton.DefaultParty = ShowClientSelection ? CurrentParty : null;
          CurrentButton.ForInternalUse = NoteVisibility == NoteVisibility.Internal_Note;
          // ActivityInfo is replaced only when a matter is chosen; otherwise the button's existing
          // ActivityInfo is left untouched.
          if (CurrentMatter != null)
            CurrentButton.ActivityInfo = new ActivityInfo {
              DefaultMatter = CurrentMatter
            };
          return new DefaultButtonBuilderPageModel.SaveAction {
            Button = CurrentButton,
            ArrayPosition = ArrayPosition
          };
        }
        // A new object is built here, so cfg.ConnectButton itself is never modified.
        ConnectMenuButton connectButton = new ConnectMenuButton {
          Title = EditorTitle,
          Color = Color,
          Icon = ActivityIcon,
          Type = ConnectType
        };
        return new DefaultButtonBuilderPageModel.SaveAction {
          ConnectButton = connectButton,
          ArrayPosition = ArrayPosition
        };
      }, (IObservable<bool>) null);
      // The icon picker is given the current color, and its choice comes back through the
      // IconSelected reaction.
      IconCommand = _publish.OnExecute<NavigationAction>(_ => _nav.Push<IconSelectionPageModel, IconSelectionPageModel.Cfg>(new IconSelectionPageModel.Cfg
      {
        IconColor = Color
      }, false), (IObservable<bool>) null);
      // The command parameter must be the exact text "Left" or "Right". Enum.Parse is
      // case-sensitive here and throws on any other string.
      ChangeColorCommand = _publish.OnExecute<string, DefaultButtonBuilderPageModel.ChangeColor>(direction => new DefaultButtonBuilderPageModel.ChangeColor((DefaultButtonBuilderPageModel.Direction) Enum.Parse(typeof (DefaultButtonBuilderPageModel.Direction), direction)), (IObservable<bool>) null);
      // Passes the current matter's file number (null when none) plus a placeholder summary with
      // Id -1. The choice returns through the MatterSelected reaction.
      MatterCommand = _publish.OnExecute<NavigationAction>(_ => _nav.Push<MattersListTabbedPageModel, MattersListPageModel.Cfg>(new MattersListPageModel.Cfg
      {
        SelectedFileNumber = CurrentMatter?.FileNumber,
        DefaultMatter = new MatterSummary {
          Client = "No MatterSummary Selected",
          Id = -1
        }
      }, false), (IObservable<bool>) null);
      // Passes a placeholder party whose LastName is "None"; the choice returns through the
      // PartySelected reaction.
      ClientCommand = _publish.OnExecute<NavigationAction>(_ => _nav.Push<PartiesListTabbedPageModel, PartiesListPageModel.Cfg>(new PartiesListPageModel.Cfg
      {
        DefaultParty = new PartySummary {
          LastName = "None"
        }
      }, false), (IObservable<bool>) null);
      // The reactions join the same onHide as the page's lifetime, so hiding the page stops them
      // together with it.
      SetupReactions(onHide);
      return onHide;
    }

    public void SetupReactions(CompositeDisposable onHide)
    {
      this.OnReactionTo<DefaultButtonBuilderPageModel.ChangeColor>()
        .UpdateUIWith(action =>
        {
          // Moves one slot and wraps around. With five colors, Right from index 4 goes to 0 and
          // Left from 0 goes to 4. Starting from -1, Right gives 0 and Left gives 3.
          ColorPosition = action.Direction == DefaultButtonBuilderPageModel.Direction.Right ? PositiveOnlyMod(ColorPosition + 1, AppConst.ActivityButtonColors.Length) : PositiveOnlyMod(ColorPosition - 1, AppConst.ActivityButtonColors.Length);
          Color = AppConst.ActivityButtonColors[ColorPosition];
          LeftColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition - 1, AppConst.ActivityButtonColors.Length)];
          RightColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition + 1, AppConst.ActivityButtonColors.Length)];
        })
        .Until(OnError)
        .DisposedBy(onHide);
      this.OnReactionTo<IconSelectionPageModel.IconSelected>()
        .Do(_ => _publish(_nav.Pop(false)))
        .UpdateUIWith(action =>
        {
          ActivityIcon = action.Icon;
        })
        .Until(OnError)
        .DisposedBy(onHide);
      this.OnReactionTo<MattersListPageModel.MatterSelected>()
        .Do(_ => _publish(_nav.Pop(false)))
        .UpdateUIWith(action =>
        {
          CurrentMatter = action.Matter;
        })
        .Until(OnError)
        .DisposedBy(onHide);
      this.OnReactionTo<PartiesListPageModel.PartySelected>()
        .Do(_ => _publish(_nav.Pop(false)))
        .UpdateUIWith(action =>
        {
          CurrentParty = action.Party;
        })
        .Until(OnError)
        .DisposedBy(onHide);
    }

    /// <summary>
    /// Wraps x into 0..m-1, which C#'s % alone does not do for negatives. For example, -1 % 5 is
    /// -1, adding 5 gives 4, and 4 % 5 is 4. An m of zero throws DivideByZeroException.
    /// </summary>
    public int PositiveOnlyMod(int x, int m)
    {
      return (x % m + m) % m;
    }

    /// <summary>
    /// The member names must match the strings sent to ChangeColorCommand, because they are parsed
    /// by name.
    /// </summary>
    public enum Direction
    {
      Left,
      Right,
    }

    /// <summary>
    /// Set either Button with Type, or ConnectButton; a non-null ConnectButton takes precedence.
    /// </summary>
    public class Cfg : PropertiesBasedCfg
    {
      public MenuButton Button;
      public ConnectMenuButton ConnectButton;
      public MenuButtonType Type;
      public int ArrayPosition;
    }

    /// <summary>
    /// Button is set for regular buttons and ConnectButton for connect buttons; the other field is
    /// left null.
    /// </summary>
    public class SaveAction : IAction, IEvent
    {
      public int ArrayPosition;
      public MenuButton Button;
      public ConnectMenuButton ConnectButton;
    }

    /// <summary>
    /// Produced by ChangeColorCommand and handled in SetupReactions, where it shifts the palette
    /// position.
    /// </summary>
    public class ChangeColor : IUserAction, IAction, IEvent
    {
      public DefaultButtonBuilderPageModel.Direction Direction;

      public ChangeColor(DefaultButtonBuilderPageModel.Direction direction)
      {
        Direction = direction;
      }
    }
  }
}
