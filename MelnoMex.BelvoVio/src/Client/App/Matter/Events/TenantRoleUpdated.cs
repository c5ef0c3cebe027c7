namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	/// <summary>
	/// Event that a role was changed for the tenant, and whether it is for external users; this
	/// constructor passes a null tenant.
	/// </summary>
	public class TenantRoleUpdated : FirmDomainEvent
	{
		public string Role { get; set; }

		public bool IsExternal { get; set; }

		public TenantRoleUpdated()
		{
		}

		public TenantRoleUpdated(string role, bool isExternal) : base(null)
		{
			Role = role;
			IsExternal = isExternal;
		}
	}
}
