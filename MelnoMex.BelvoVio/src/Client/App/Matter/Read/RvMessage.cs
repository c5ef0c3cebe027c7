/*
 * Holds one message's author, subject, text, dates and two visibility flags, loaded from a name
 * query row or a matter query row through ApplyResult, or set from caller values through Update. A
 * name row always marks the message internal and published internally, while a matter row derives
 * both flags from its Source value. All setters are private, so these methods are the only way the
 * state changes after construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using MelnoMex.BelvoVio.Domain.Client.Matter.Model;
using MelnoMex.BelvoVio.Client.Shared.Model;
using MelnoMex.BelvoVio.Client.App.Name.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Read
{
    /// <summary>
    /// A message on a matter or name, with flags for internal visibility and who published it.
    /// </summary>
    [MetadataType(typeof(IRvMessage))]
    public class RvMessage
    {
        /// <summary>
        /// Only Update sets this, so a message loaded through either ApplyResult keeps whatever
        /// value it already had, null on a new instance.
        /// </summary>
        public string UserName { get; private set; }

        public string EnteredBy { get; private set; }

        public bool IsInternal { get; private set; }

        public bool PublishedByInternal { get;private set; }

        public DateTime Timestamp { get; private set; }

        public DateTime LastUpdate { get; private set; }

        public string Subject { get; private set; }

        public string Message { get; private set; }

        public string MessageKey { get; private set; }

        public bool HasError { get; private set; }

        public RvMessage() { }

        /// <summary>
        /// Only the key is set here, so the flags start false and both dates start at
        /// DateTime.MinValue until a load or Update runs.
        /// </summary>
        public RvMessage(string messageKey)
        {
            MessageKey = messageKey;
        }

        public void ApplyResult(RjNameMessage result)
        {
            EnteredBy = result.EnteredBy;            
            // A missing LastUpdate becomes DateTime.MinValue.
            LastUpdate = result.LastUpdate.GetValueOrDefault();
            Subject = result.Subject;
            Message = result.Text;
            Timestamp = result.TextDate;
            // Both flags are forced to true whatever the name row holds.
            IsInternal = true;
            PublishedByInternal = true;
        }

        /// <summary>
        /// Source is compared exactly and case-sensitively. Any other value, including null, leaves
        /// IsInternal and PublishedByInternal at their current values. Timestamp is not set here.
        /// </summary>
        public void ApplyResult(RjMatterMessage result)
        {
            EnteredBy = result.EnteredBy; 
            // A matter row has a single Date, which becomes LastUpdate.
            LastUpdate = result.Date;
            Subject = result.Subject;
            Message = result.Comment;
            // The three checks are separate ifs, but at most one can match a given Source. For
            // example, "External" gives IsInternal false and PublishedByInternal true, while
            // "Remote" gives both false.
            if (result.Source == "External")
            {
                IsInternal = false;
                PublishedByInternal = true;
            }
            if (result.Source == "Internal")
            {
                IsInternal = true;
                PublishedByInternal = true;
            }
            if (result.Source == "Remote")
            {
                IsInternal = false;
                PublishedByInternal = false;
            }
            
        }

        /// <summary>
        /// Leaves MessageKey and Timestamp unchanged.
        /// </summary>
        public void Update(string userName, string subject, string message, string enteredBy, bool isInternal, bool publishedByInternal, DateTime lastUpdate)
        {
            UserName = userName;
            EnteredBy = enteredBy;
            IsInternal = isInternal;
            LastUpdate = lastUpdate;
            Subject = subject;
            Message = message;
            PublishedByInternal = publishedByInternal;
        }
    }
}
