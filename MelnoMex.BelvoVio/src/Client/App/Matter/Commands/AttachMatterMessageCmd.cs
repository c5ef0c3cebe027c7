/*
 * A user command carrying one message to attach to the matter with the given file number, with its
 * subject, body and internal flag. Created is stamped from the local clock when the command is
 * built, not when it is handled. The four-argument constructor passes a null tenant and user name
 * to the base. The parameterless one leaves every field unset.
 */
using System;
using MelnoMex.BelvoVio.Client.Commands;

namespace MelnoMex.BelvoVio.Client.App.Matter.Commands
{
    /// <summary>
    /// Attaches a message (note) to a matter; the result is the new message's id.
    /// </summary>
    public class AttachMatterMessageCmd : UserCmd<long>
    {
        public string FileNumber { get; private set; }
        public DateTime Created { get; private set; }
        public Boolean IsInternal { get; private set; }
        public String Subject { get; private set; }
        public String Message { get; private set; }

        public AttachMatterMessageCmd() : base(null, null) { }

        public AttachMatterMessageCmd(string filenumber, string subject, string message, bool isInternal)
            : this(null, null, filenumber, subject, message, isInternal) { }

        public AttachMatterMessageCmd(string tenant, string userName, string filenumber, string subject, string message, bool isInternal)
            : base(tenant, userName)
        {
            Created = DateTime.Now;
            FileNumber = filenumber;
            Subject = subject;
            Message = message;
            IsInternal = isInternal;
        }
    }
}
