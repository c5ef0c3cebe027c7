/*
 * Contract that adds a label, a nullable Byte type, a nullable Int32 sort order and a data format
 * string to a data field model.
 */
using System;
using System.ComponentModel.DataAnnotations;

using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdDataField 
        : Data.Model.IRvDataField
    {
        String Label { get; }
        Byte? Type { get; }
        Int32? SortOrder { get; }
        String DataFormat { get; }
    }
}
