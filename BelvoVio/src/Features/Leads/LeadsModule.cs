using Autofac;
using BelvoVio.Features.Leads.CreateLead;

namespace BelvoVio.Features.Leads
{
    /// <summary>
    /// Registers the lead pages with their page models: entering a lead and assigning it to staff.
    /// </summary>
    public class LeadsModule : Module
    {
        protected override void Load(ContainerBuilder cb)
        {
            cb.RegisterType<CreateLeadPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<CreateLeadPageModel>().AsSelf().InstancePerDependency();

            cb.RegisterType<AssignLeadPage>().AsSelf().InstancePerDependency();
            cb.RegisterType<AssignLeadPageModel>().AsSelf().InstancePerDependency();
        }
    }
}
