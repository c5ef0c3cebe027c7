/*
 * Holds a DocumentUrl string tied to its nested Variables type; the two-argument constructor
 * attaches DocumentId and ConvertMail, while the empty constructor attaches none.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.User
{
    public class UrlObject : GraphObject
    {
        public UrlObject()
        {

        }

        public UrlObject(int documentId, bool convertMail)
		{
            AddVariables(new Variables
			{
				DocumentId = documentId,
				ConvertMail = convertMail
			});
        }
            
        [GraphVariables(typeof(Variables))]
		public string DocumentUrl { get; set; }

        public class Variables : GenericParams
        {
            public int DocumentId { get; set; }
            public bool ConvertMail { get; set; }
        }
    }
}
