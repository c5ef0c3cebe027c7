/*
 * Wraps a StaffSummary for list binding, exposing its formatted name and initials as first letters
 * around a dot, such as "A.L", or ".L" with a blank first name.
 */
using System;
using BelvoVio.GraphQL.Client.Models.Party;

namespace BelvoVio.Features.BelvoVio_Mobile.StaffDetails.StaffList
{
	public class StaffListCellModel
	{
		public StaffSummary StaffMember { get; set; }

		public string DisplayName
		{
			get { return StaffMember.FormattedName; }
		}

		public string Initials
		{
			get { return "{0}.{1}".FormatWith((StaffMember.FirstName.IsNullOrWhitespace()) ? "" : StaffMember.FirstName[0].ToString(), (StaffMember.LastName.IsNullOrWhitespace()) ? "" : StaffMember.LastName[0].ToString()); }
		}
	}
}
