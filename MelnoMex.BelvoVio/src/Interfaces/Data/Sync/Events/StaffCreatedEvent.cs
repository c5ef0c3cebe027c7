namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events {
    public class StaffCreatedEvent : StaffDomainEvent {
        /// <summary>
        /// Assigned by the four-argument constructor or on deserialization; the other constructors
        /// leave StaffRole and IsActive null.
        /// </summary>
        public string StaffRole { get; private set; }
        public bool? IsActive { get; private set; }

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
