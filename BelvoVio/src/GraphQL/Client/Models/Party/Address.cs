/*
 * A party address reduced to a type label, a sequence number and one display string, listed in the
 * Addresses collections.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class Address : GraphObject
    {
        public string Type { get; set; }

        public int Sequence { get; set; }

        public string Display { get; set; }
    }
}
