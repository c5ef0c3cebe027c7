using System;

namespace MelnoMex.Common.Client.Reactions.Interfaces
{
    /// <summary>
    /// Identifies who asked a question, so a reply can be addressed to it alone.
    /// </summary>
    public class RxnSource
    {
        public string Id { get; set; }

        public RxnSource()
        {
            Id = Guid.NewGuid().ToString();
        }

        public RxnSource(string id)
        {
            Id = id;
        }

        public override bool Equals(object obj)
        {
            return obj is RxnSource other && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        public override string ToString()
        {
            return Id;
        }
    }
}
