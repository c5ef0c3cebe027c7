using MelnoMex.BelvoVio.Client.Commands;

namespace MelnoMex.BelvoVio.Client.App.Matter.Commands
{
    /// <summary>
    /// Asks for a short-lived link to a document; the result is the link.
    /// </summary>
    public class GetTemporaryLinkToDocumentCmd : UserCmd<string>
    {
        public string DocumentName { get; private set; }

        public GetTemporaryLinkToDocumentCmd() : base(null, null) { }

        public GetTemporaryLinkToDocumentCmd(string documentName) : this(null, null, documentName) { }

        public GetTemporaryLinkToDocumentCmd(string tenant, string userName, string documentName) : base(tenant, userName)
        {
            DocumentName = documentName;
        }
    }
}
