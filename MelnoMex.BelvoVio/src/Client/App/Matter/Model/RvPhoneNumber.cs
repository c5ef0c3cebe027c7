/*
 * Phone number stored on a party and identified by its Type. Update copies ISD, area code, number
 * and sequence from another phone, leaving Type and Extension as they were. ApplyResult sets
 * number, type and sequence from a query result, leaving ISD, area code and extension untouched.
 * Both phone-update events go through Update.
 */
using System;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RvPhoneNumber : IRvdPhoneNumber
    {
        public string ISD { get; private set; }
        public string AreaCode { get; private set; }
        public string Number { get; private set; }
        public string Extension { get; private set; }
        public int Sequence { get; private set; }
        public string Type { get; private set; }

        public RvPhoneNumber()
        {
            
        }

        /// <summary>
        /// The number defaults to null, so a phone can be created from a type alone.
        /// </summary>
        public RvPhoneNumber(string type, string number =null)
        {
            Type = type;
            Number = number;
        }

        /// <summary>
        /// Type is not copied, so the phone keeps its identity while its details change.
        /// </summary>
        public void Update(IRvPhoneNumber existing)
        {
            ISD = existing.ISD;
            AreaCode = existing.AreaCode;
            Number = existing.Number;
            Sequence = existing.Sequence;
        }

        public void ApplyResult(RjPhoneNumber result)
        {
            Number = result.Number;
            Type = result.Type;
            Sequence = result.Sequence;
        }

        public void Apply(PhoneNumberUpdatedForParty changes)
        {
            Update(changes.Phone);
        }

        public void Apply(OrganisationPhoneNumberUpdatedForParty changes)
        {
            Update(changes.Phone);
        }

        /// <summary>
        /// Type doubles as identity, so two numbers of the same type share an id.
        /// </summary>
        public string GetId()
        {
            return Type;
        }
    }
}
