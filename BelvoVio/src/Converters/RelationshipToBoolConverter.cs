using System;
using System.Globalization;
using BelvoVio.GraphQL.Client.Models.Matter;
using Xamarin.Forms;

namespace BelvoVio.Converters
{
	/// <summary>
	/// True when the bound relationship (a MatterRelationship, or a MatterPartyRelationship's
	/// RelationshipType) is the one named by the converter parameter, e.g. "ResponsibleStaff".
	/// </summary>
	public class RelationshipToBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var relationship = value is MatterPartyRelationship r ? r.RelationshipType : value as MatterRelationship?;
			if (relationship == null || parameter == null)
				return false;

			return Enum.TryParse(parameter.ToString(), out MatterRelationship wanted) && relationship == wanted;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
