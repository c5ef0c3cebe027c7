/*
 * Attribute carrying one RvOpPermission in its public Demand field, which can be set as a named
 * argument.
 */
using System;

namespace MelnoMex.BelvoVio.Client.App
{
    public class RvPermissionAttribute : Attribute
    {
        public RvOpPermission Demand;
    }
}
