/*
 * Autofac module that registers the matter detail screens: eight page types, each next to its page
 * model. They cover data, summary, timeline, documents, notes, parties, financials and a tabbed
 * container. Every type is registered as itself, so callers resolve the concrete class rather than
 * an interface.
 */
using Autofac;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    public class MatterDetailsModule : Module
    {
        /// <summary>
        /// InstancePerDependency creates a new instance on every resolve, so separate resolutions
        /// never share a page model's MatterId or subscription state. A new page pair needs the
        /// same three calls.
        /// </summary>
        protected override void Load(ContainerBuilder cb)
        {
            // Each registration is for a distinct type, so the order of these calls does not
            // change what resolves.
            cb.RegisterType<MatterDataPage>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterDataPageModel>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterSummaryPage>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterSummaryPageModel>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterTimelinePage>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterTimelinePageModel>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterDocumentsPage>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterDocumentsPageModel>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterNotesPage>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterNotesPageModel>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterPartiesPage>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterPartiesPageModel>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterDetailsTabbedPage>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterDetailsTabbedPageModel>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterFinancialsPage>()
              .AsSelf()
              .InstancePerDependency();

            cb.RegisterType<MatterFinancialsPageModel>()
              .AsSelf()
              .InstancePerDependency();
        }
    }
}
