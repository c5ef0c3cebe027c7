/*
 * Holds the message shown by a result popup: the navigation layer passes a Cfg to Configure, which
 * copies its text into ResultText and so raises a change notice for bound views. A Cfg built
 * without arguments carries "Success".
 */
using System;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;

namespace BelvoVio.Controls
{
	public class ResultPopupPageModel : RxnViewModel, IViewModelWithCfg<ResultPopupPageModel.Cfg>
	{
		#region Properties

		// ReSharper disable once InconsistentNaming
		private string _resultText;
		public string ResultText
		{
			get { return _resultText; }
			set
			{
				// Returns early when the text is unchanged, so setting the same text twice raises
				// only one notice.
				if(string.Equals(_resultText, value))
				{
					return;
				}

				_resultText = value;

				OnPropertyChanged(nameof(ResultText));
			}
		}

		#endregion

		public void Configure(Cfg cfg)
		{
			ResultText = cfg.ResultText;
		}

		#region Constructors

		public ResultPopupPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
		{
		}

		#endregion

		#region Nested

		public class Cfg : PropertiesBasedCfg
		{
			public string ResultText { get; set; }

			public Cfg(string resulttext)
			{
				ResultText = resulttext;
			}

			public Cfg() : this("Success")
			{
			}
		}

		#endregion
	}
}
