/*
 * Builds the display text and icon color for one party in a list cell. Each property reads the
 * assigned PartySummary again on every access, so Party must be set before any of them is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoMex.Common.Client.Extensions;
using BelvoVio.GraphQL.Client.Models.Party;
using Xamarin.Forms;

namespace BelvoVio.Features.Parties.PartiesList
{
    public class PartyListCellModel
    {
        public PartySummary Party { get; set; }
        public string DisplayName => Party.FormattedName;

        public string DisplayAddress
        {
            get
            {
                var addressParts = new List<string>();
                addressParts.Add(Party.City);
                addressParts.Add(Party.State);
                // Drops null or blank parts, so a party with only a state "WA" shows "WA" and not
                // ", WA"; with neither part the result is empty.
                addressParts = addressParts.Where(s => !s.IsNullOrWhitespace()).ToList();
                return String.Join(", ", addressParts);
            }
        }

        public string Initials
        {
            get
            {
                // Takes the first character of each non-blank name, so "Ann Lee" gives "AL" and a
                // blank first name gives just "L".
                return "{0}{1}".FormatWith(Party.FirstName.IsNullOrWhitespace() ? "" : Party.FirstName[0].ToString(),
                              Party.LastName.IsNullOrWhitespace() ? "" : Party.LastName[0].ToString());
                               
            }

        }

        public Color IconColor
        {
			get
			{
				// EntityType modulo 5 picks one of five colors; for example, type 7 gives index 2.
				return AppConst.MatterColors[Party.EntityType % 5];
			}
        }
    }
}
