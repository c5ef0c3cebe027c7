using System;

namespace BelvoVio.GraphQL.App
{
    /// <summary>
    /// Paging state for list queries, with 20 items per page by default.
    /// </summary>
    public class ContinuationToken
    {
        public int StartIndex;
        public int PageSize = 20;
        public Guid TokenID = Guid.NewGuid();
        public int TotalCount = 0;

        /// <summary>
        /// False on the last page, e.g. start 20, size 20, total 40 gives false.
        /// </summary>
        public bool HasMore => StartIndex + PageSize < TotalCount;

        public void Continue() => StartIndex += PageSize;

        /// <summary>
        /// Same as HasMore: another page can be asked for.
        /// </summary>
        public bool CanContinue => HasMore;
    }
}
