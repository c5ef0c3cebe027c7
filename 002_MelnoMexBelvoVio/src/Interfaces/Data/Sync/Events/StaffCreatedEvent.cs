namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events {
    public class StaffCreatedEvent : StaffDomainEvent {
        /// <summary>
        /// Get-only, assigned only by the four-argument constructor; the other constructors leave
        /// StaffRole and IsActive null.
        /// </summary>
        public string StaffRole { get; }
        public bool? IsActive { get; }

        /// <summary>
        /// Passes null to the base constructor.
        /// </summary>
        public StaffCreatedEvent() : base(null) {
        }

        public StaffCreatedEvent(string tenant, string staffCode)
            : base(tenant, staffCode) {
        }

        public StaffCreatedEvent(string tenant, string staffCode, string staffRole, bool? isActive)
            : base(tenant, staffCode) {
            StaffRole = staffRole;
            IsActive = isActive;
        }
    }
}
