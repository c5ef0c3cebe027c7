/*
 * A staff name record keyed by ID. Its private setters mean values can only be set from inside the
 * class or through reflection.
 */
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Domain.Client.App.Firm.Model
{
    public class RvStaffSummary
    {
        [Key]
        public int ID { get; private set; }

        public string Name { get; private set; }

        public string FirstName { get; private set; }

        public string MiddleName { get; private set; }

        public string LastName { get; private set; }
    }
}
