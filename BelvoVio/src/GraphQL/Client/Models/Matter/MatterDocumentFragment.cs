/*
 * Document-list model for a matter. The parameterless constructor adds no variables, while the
 * paging constructor builds a DocumentListVariables from a ContinuationToken plus optional text
 * and type filters.
 */
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class MatterDocumentFragment : GraphObject
    {
        public MatterDocumentFragment()
        {
        }

        /// <summary>
        /// First takes PageSize and Offset takes StartIndex, so a page size of 20 at index 40 gives
        /// First 20 and Offset 40. The token is dereferenced, so passing null throws.
        /// </summary>
        public MatterDocumentFragment(ContinuationToken continuation, string filter = null, string typeFilter = null)
        {
            AddVariables(new DocumentListVariables
            {
                Filter = filter,
                First = continuation.PageSize,
                Offset = continuation.StartIndex,
                TypeFilter = typeFilter,
            });
        }

        [GraphVariables(typeof(DocumentListVariables))]
        public MatterDocuments Documents { get; set; }

        /// <summary>
        /// Adds TypeFilter to ListVariables. The base is built with null, and the other values are
        /// set by the object initializer.
        /// </summary>
        public class DocumentListVariables : ListVariables
        {
            public DocumentListVariables() : base(null)
            {
            }

            public string TypeFilter { get; set; }
        }
    }
}
