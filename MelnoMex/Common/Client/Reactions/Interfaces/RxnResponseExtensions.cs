namespace MelnoMex.Common.Client.Reactions.Interfaces
{
    public static class RxnResponseExtensions
    {
        /// <summary>
        /// Addresses the response to the asker; a null asker leaves it addressed to no one.
        /// </summary>
        public static T For<T>(this T response, RxnSource askedBy) where T : IRxnResponse
        {
            response.InReplyTo = askedBy?.Id;
            return response;
        }

        /// <summary>
        /// True only when the response was addressed to this source.
        /// </summary>
        public static bool IsFor(this IRxnResponse response, RxnSource source)
        {
            return response != null && source != null && response.InReplyTo == source.Id;
        }
    }
}
