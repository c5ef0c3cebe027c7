/*
 * Contract for an identifiable email with an address and a type, and two mutators: Assign takes an
 * address string and Change takes another IRvdEmail.
 */
using System;
using System.ComponentModel.DataAnnotations;
using MelnoMex.BelvoVio.Client;
using MelnoMex.BelvoVio.Interfaces.Data.Read;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdEmail
        : Data.Model.IRvEmail, BelvoVio.Client.IIdentifiable<String>
    {
        string EmailAddress { get; }
        string Type { get; }

        void Assign(String newAddress);

        void Change(IRvdEmail another);
    }
}
