/*
 * Display data for a menu button tied to a matter tab; HasNotifications is true only while
 * Notifications is above zero.
 */
using System;
using BelvoVio.Features.BelvoVio_Mobile;

namespace BelvoVio.Common
{
    public class ConnectMenuButton
    {
        public MatterTabs Type;

        public string Title { get; set; }
        public string Icon { get; set; }
        public string Color { get; set; }
        public int Notifications { get; set; }
        public bool HasNotifications => Notifications > 0;

        public bool ShouldHide { get; set; }
    }
}
