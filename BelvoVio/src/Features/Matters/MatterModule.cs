/*
 * Registers the matters list pages and their page models with the Autofac container, each per
 * dependency, so each resolution builds a new instance.
 */
using Autofac;
using Autofac.Builder;
using MelnoMex.Interfaces.Client;
using BelvoVio.GraphQL.App;
using BelvoVio.Features.Matters.MatterList;

namespace BelvoVio.Features.Matters
{
	public class MatterModule : Module
	{
		protected override void Load(ContainerBuilder cb)
		{
			cb.RegisterType<MattersListPageModel>().AsSelf().InstancePerDependency();
			cb.RegisterType<MattersListPage>().AsSelf().InstancePerDependency();
			cb.RegisterType<MattersListTabbedPageModel>().AsSelf().InstancePerDependency();
			cb.RegisterType<MattersListTabbedPage>().AsSelf().InstancePerDependency();
	
			// Runs the base module's loading after these registrations.
			base.Load(cb);
		}
	}
}
