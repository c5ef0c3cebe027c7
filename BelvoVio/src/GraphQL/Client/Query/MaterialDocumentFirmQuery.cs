/*
 * Builds a query that runs from Firm to MaterialDocument to Url. The file-name constructor creates
 * the Firm node and attaches a Variables object holding the name. The GraphVariables attribute on
 * MaterialDocument names that same Variables type. The parameterless constructors attach nothing
 * and leave Firm null.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query
{
    /// <summary>
    /// Asks the firm for the download address of one general material, by file name.
    /// </summary>
    public class MaterialDocumentFirmQuery : GraphQuery
    {
        public MaterialDocumentFirmQuery()
        {
        }

        public MaterialDocumentFirmQuery(string fileName)
        {
            Firm = new MaterialDocumentFirm(fileName);
        }

        public MaterialDocumentFirm Firm { get; set; }
    }

    public class MaterialDocumentFirm : GraphObject
    {
        public MaterialDocumentFirm()
        {
        }

        /// <summary>
        /// The variables are added on the Firm node rather than on the query object, next to the
        /// MaterialDocument selection that declares them.
        /// </summary>
        public MaterialDocumentFirm(string fileName)
        {
            AddVariables(new Variables { FileName = fileName });
        }

        [GraphVariables(typeof(Variables))]
        public MaterialDocument MaterialDocument { get; set; }

        public class Variables : GenericParams
        {
            public string FileName { get; set; }
        }
    }

    public class MaterialDocument : GraphObject
    {
        /// <summary>
        /// Holds the address returned for the requested file.
        /// </summary>
        public string Url { get; set; }
    }
}
