/*
 * Contract for an identifiable matter date entry with a file number, category, description, type
 * and two flags, plus a nullable date, sort order and last-update time.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdAgenda 
        : Data.Model.IRvMatterDate, BelvoVio.Client.IIdentifiable<string> 
    {
        String FileNumber { get;  }

        String DateCategory { get;  }

        String Description { get;  }

        String Type { get;  }

        Boolean SystemCritical { get;  }

        DateTime? MatterDate { get;  }

        Boolean Completed { get;  }

        Single? SortOrder { get;  }

        DateTime? LastUpdate { get;  }

        /// <summary>
        /// No member declared here has a setter, so this is the one declared mutator.
        /// </summary>
        void Apply(Sync.Events.MatterAgendaUpdatedEvent state);
    }
}
