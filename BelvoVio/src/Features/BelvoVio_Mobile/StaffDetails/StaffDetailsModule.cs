/*
 * Registers the staff details page and its page model with Autofac, building a new instance on
 * every resolve.
 */
using Autofac;
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.StaffDetails
{
	public class StaffDetailsModule : Autofac.Module
	{
		protected override void Load (ContainerBuilder cb)
		{
			cb.RegisterType<StaffDetailsPage>().AsSelf().InstancePerDependency();
			cb.RegisterType<StaffDetailsPageModel>().AsSelf().InstancePerDependency();
		}
	}
}
