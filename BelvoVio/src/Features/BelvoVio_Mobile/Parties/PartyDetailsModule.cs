/*
 * Registers the party details tabbed page, its tab pages and each page's model with Autofac. Every
 * type is registered as itself with InstancePerDependency, so each resolve builds a new instance.
 * This means separate tabs or repeated visits never share a page or model, and a model configured
 * for one party cannot carry over to another.
 */
using Autofac;
using BelvoVio.Features.BelvoVio_Mobile.Matters;
using BelvoVio.Features.BelvoVio_Mobile.Notes;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
	/// <summary>
	/// Loaded as an Autofac module, so these registrations are only added when a container builder
	/// registers this module.
	/// </summary>
	class PartyDetailsModule : Module
	{
		protected override void Load(ContainerBuilder cb)
		{
			cb.RegisterType<PartySummaryPage>().AsSelf().InstancePerDependency();
			cb.RegisterType<PartySummaryPageModel>().AsSelf().InstancePerDependency();
			cb.RegisterType<PartyStatsPage>().AsSelf().InstancePerDependency();
			cb.RegisterType<PartyStatsPageModel>().AsSelf().InstancePerDependency();
			cb.RegisterType<PartyDocumentsPage>().AsSelf().InstancePerDependency();
			cb.RegisterType<PartyDocumentsPageModel>().AsSelf().InstancePerDependency();
			cb.RegisterType<PartyNotesPage>().AsSelf().InstancePerDependency();
			cb.RegisterType<PartyNotesPageModel>().AsSelf().InstancePerDependency();

			cb.RegisterType<PartyMattersPage>().AsSelf().InstancePerDependency();
			cb.RegisterType<PartyMattersPageModel>().AsSelf().InstancePerDependency();
			cb.RegisterType<PartyContactsPage>().AsSelf().InstancePerDependency();
			cb.RegisterType<PartyContactsPageModel>().AsSelf().InstancePerDependency();

			cb.RegisterType<PartyDetailsTabbedPage>().AsSelf().InstancePerDependency();
			cb.RegisterType<PartyDetailsTabbedPageModel>().AsSelf().InstancePerDependency();
		}
	}
}
