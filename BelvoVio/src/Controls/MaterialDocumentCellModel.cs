using System;
using System.IO;
using System.Linq;
using BelvoVio.GraphQL.Client.Models.Firm;

namespace BelvoVio.Controls
{
	/// <summary>
	/// Row model of a general material shown in a DocumentCell; the icon comes from the file
	/// extension, and a material has no date to show.
	/// </summary>
	public class MaterialDocumentCellModel
	{
		public GeneralMaterial Document { get; set; }

		public string DocTitle => Document.Title;

		public string LastUpdated => null;

		public MaterialDocumentCellModel(GeneralMaterial document)
		{
			Document = document;
		}

		public string DocIcon
		{
			get
			{
				string docType = "{0}.png".FormatWith(Path.GetExtension(Document.FileName ?? "").TrimStart('.').ToLower());
				if (AppConst.DocIcons.Any(s => docType == s)){
					return docType;
				}
				return AppConst.MissingIcon;
			}
		}
	}
}
