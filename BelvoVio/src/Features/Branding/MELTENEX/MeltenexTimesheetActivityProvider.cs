/*
 * Turns the week browser's selected matter into the row of quick-pick activity buttons shown for
 * it. GetActivities listens to the page model's CurrentMatter reaction and passes each value to
 * GetActivityFor. GetActivityFor maps the matter's SyncSystemID to a private Regions value, then
 * builds the button array for that region. CanSelectActivities reads the same CurrentMatter
 * reaction separately to decide whether the buttons may be used at all. The class has no fields,
 * so each emission builds new arrays and new ActivityInfo objects and nothing is cached between
 * calls.
 */
using System;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Common;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.Features.Timesheet.WeekBrowser;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.Features.Settings;
using BelvoVio.Features.Composition;

namespace BelvoVio.Features.Branding.MELTENEX
{
    /// <summary>
    /// Chooses the quick-pick activity buttons for the current matter by mapping its billing system
    /// to a region.
    /// </summary>
    public class MeltenexTimesheetActivityProvider : ITimesheetActivityProvider
    {
        /// <summary>
        /// Emits the current matter's button set at once and a fresh one each time the week
        /// browser's current matter changes.
        /// </summary>
        public IObservable<ActivityInfo[]> GetActivities(BrowseWeekPageModel state)
        {
            // The page model is not touched until someone subscribes, and each subscriber gets its
            // own reaction chain; the Subscribe result is returned from the lambda so that the
            // caller's subscription owns the inner one. A null matter is not filtered out: it
            // passes through Select and becomes an empty array, which clears the buttons when the
            // selection is removed.
            return RrObservable.Create<ActivityInfo[]>(o =>
                state.OnReaction(s => s.CurrentMatter, true)
                    .Select(currentMatter => GetActivityFor(currentMatter))
                    .Subscribe(o));
        }

        /// <summary>
        /// Returns null, not an empty observable, so callers must check for null before
        /// subscribing.
        /// </summary>
        public IObservable<ActivityInfo[]> GetActivities(ActivityButtonSettingPageModel model)
        {
            // The settings page model is ignored; this brand supplies no button set for the button
            // settings page, only the region set built from the week browser's matter.
            return null;
        }

        /// <summary>
        /// Also returns null; callers must check for null.
        /// </summary>
        public IObservable<ActivityInfo[]> GetDefaultActivities(BrowseWeekPageModel model)
        {
            // The model is unused, so the region-based list from the other GetActivities overload
            // is the only button source this provider offers.
            return null;
        }

        /// <summary>
        /// Activities can be chosen only when a matter is selected and its Id is not -1.
        /// </summary>
        public IObservable<bool> CanSelectActivities(BrowseWeekPageModel model)
        {
            // OnReaction is called here without the true argument that GetActivities passes, so
            // the two streams are set up differently even though both read CurrentMatter. Example:
            // a matter with Id -1 and SyncSystemID 1 gives false here, while GetActivities still
            // emits the six Aus buttons for it; a null matter gives false here and an empty array
            // there.
            return model.OnReaction(p => p.CurrentMatter)
                .Select(matter => matter != null && matter.Id != -1);
        }

        /// <summary>
        /// Returns an empty array when no matter is selected, so no buttons are shown.
        /// </summary>
        ActivityInfo[] GetActivityFor(MatterSummary currentMatter)
        {
            // This check must come before GetRegionFromSource, which reads SyncSystemID with no
            // null check of its own. No matter yields zero buttons, whereas a matter with an
            // unknown billing system yields six blank ones.
            if (currentMatter == null)
                return new ActivityInfo[0];

            // Region choice and list building are kept as two steps. Example: SyncSystemID 4 maps
            // to Singapore, which returns six buttons whose Other entry includes "Childcare Leave
            // Paid".
            return GetActivitiesApplicableToRegion(GetRegionFromSource(currentMatter));
        }

        /// <summary>
        /// Maps the matter's SyncSystemID to a region. Ids not listed here, including 2, 3, 7, 9
        /// and 10, fall to Empty.
        /// </summary>
        Regions GetRegionFromSource(MatterSummary currentMatter)
        {
            // The switch compares against fixed numbers only, and its output is not one-to-one
            // with the button lists: 5, 6 and 8 give three different regions whose lists are
            // field-for-field the same.
            switch (currentMatter.SyncSystemID)
            {
                // Id 1 is the only id that reaches the Aus set, which uses secondment wording and
                // a "Personal Lve." button.
                case 1:
                    return Regions.Aus;
                case 4:
                    return Regions.Singapore;
                // Id 5 maps to Consulting, whose buttons match HongKong's, so ids 5, 6 and 8 all
                // show the same six buttons.
                case 5:
                    return Regions.Consulting;
                case 6:
                    return Regions.HongKong;
                case 8:
                    return Regions.HongKongUSD;
                case 11:
                    return Regions.Dubai1;
                // Ids 11 and 13 give two enum values but the same button set below.
                case 13:
                    return Regions.Dubai2;
                // Id 12 is listed after 13. In a C# switch on constants the order of cases has no
                // effect, so ids can be added in any position.
                case 12:
                    return Regions.London;
                // Unknown ids give Empty, which shows blank placeholder buttons, not an empty
                // list.
                default:
                    // The default also catches zero, negative and any new ids. Example:
                    // SyncSystemID 7 lands here and then gets the six-colour placeholder set.
                    return Regions.Empty;
            }
        }

        /// <summary>
        /// Returns six buttons for every known region; the icon order and colour order are almost
        /// the same in each.
        /// </summary>
        ActivityInfo[] GetActivitiesApplicableToRegion(Regions region)
        {
            // Every case builds new ActivityInfo objects on each call, so a caller that changes a
            // returned button does not change what later emissions contain.
            switch (region)
            {
                // Aus uses secondment wording throughout. It is the only non-Dubai region whose
                // fifth button is "Personal Lve." rather than "Sick Leave".
                case Regions.Aus:
                    // The element type of new[] comes from what SetIconFromPlatformFile returns,
                    // so that call must yield ActivityInfo or a type derived from it for the array
                    // to match the method's return type.
                    return new[]
                    {
                        new ActivityInfo
                        {
                            // Fixed buttons have CanEditActivity false and book straight to
                            // Activity; only "Other" lets the user pick from Activities.
                            Title = "On Site",
                            CanEditActivity = false,
                            Activity = "Legal Secondment Services",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("caltick.png"),
                        new ActivityInfo
                        {
                            Title = "On Site Addtl.",
                            CanEditActivity = false,
                            Activity = "Additional hours worked beyond secondment hours",
                            Color = "#b9def0"
                        }.SetIconFromPlatformFile("calplus.png"),
                        new ActivityInfo
                        {
                            Title = "On Call",
                            CanEditActivity = false,
                            Activity = "On Call Legal Secondment Services",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("calempty.png"),
                        new ActivityInfo
                        {
                            Title = "Annual Leave",
                            CanEditActivity = false,
                            Activity = "Annual Leave",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("plane.png"),
                        new ActivityInfo
                        {
                            Title = "Personal Lve.",
                            CanEditActivity = false,
                            Activity = "Personal Leave",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("house.png"),
                        new ActivityInfo
                        {
                            Title = "Other",
                            CanEditActivity = true,
                            Color = "#b9def0",
                            Activities = new []{ "Consulting Services", "Pro Bono", "Other"}
                        }.SetIconFromPlatformFile("pencil.png")
                    };


                // HongKong, Consulting and HongKongUSD return identical lists, so an edit to one
                // must be copied to the others to keep them the same.
                case Regions.HongKong:
                    return new[]
                    {
                        new ActivityInfo
                        {
                            // On Site books "Consulting Services" here, and for that reason Other
                            // offers only "Pro Bono" and "Other", unlike Aus, where Consulting
                            // Services is one of Other's choices.
                            Title = "On Site",
                            CanEditActivity = false,
                            Activity = "Consulting Services",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("caltick.png"),
                        new ActivityInfo
                        {
                            Title = "On Site Addtl.",
                            CanEditActivity = false,
                            Activity = "Additional hours worked beyond assignment hours",
                            Color = "#b9def0"
                        }.SetIconFromPlatformFile("calplus.png"),
                        new ActivityInfo
                        {
                            Title = "On Call",
                            CanEditActivity = false,
                            Activity = "On Call Consulting Services",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("calempty.png"),
                        new ActivityInfo
                        {
                            Title = "Annual Leave",
                            CanEditActivity = false,
                            Activity = "Annual Leave",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("plane.png"),
                        new ActivityInfo
                        {
                            Title = "Sick Leave",
                            CanEditActivity = false,
                            Activity = "Sick Leave",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("house.png"),
                        new ActivityInfo
                        {
                            Title = "Other",
                            CanEditActivity = true,
                            Color = "#b9def0",
                            Activities = new [] {"Pro Bono", "Other"}
                        }.SetIconFromPlatformFile("pencil.png")
                    };

                // Reached only from SyncSystemID 5.
                case Regions.Consulting:
                    return new[]
                    {
                        new ActivityInfo
                        {
                            Title = "On Site",
                            CanEditActivity = false,
                            Activity = "Consulting Services",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("caltick.png"),
                        new ActivityInfo
                        {
                            Title = "On Site Addtl.",
                            CanEditActivity = false,
                            Activity = "Additional hours worked beyond assignment hours",
                            Color = "#b9def0"
                        }.SetIconFromPlatformFile("calplus.png"),
                        new ActivityInfo
                        {
                            Title = "On Call",
                            CanEditActivity = false,
                            Activity = "On Call Consulting Services",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("calempty.png"),
                        new ActivityInfo
                        {
                            Title = "Annual Leave",
                            CanEditActivity = false,
                            Activity = "Annual Leave",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("plane.png"),
                        new ActivityInfo
                        {
                            Title = "Sick Leave",
                            CanEditActivity = false,
                            Activity = "Sick Leave",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("house.png"),
                        new ActivityInfo
                        {
                            Title = "Other",
                            CanEditActivity = true,
                            Color = "#b9def0",
                            Activities = new [] {"Pro Bono", "Other"}
                        }.SetIconFromPlatformFile("pencil.png")
                    };

                // Same layout as HongKong, but with assignment wording and an extra "Childcare
                // Leave Paid" choice under Other.
                case Regions.Singapore:
                    // Reached only from SyncSystemID 4.
                    return new[]
                    {
                        new ActivityInfo
                        {
                            // On Site books "Legal Assignment Services" here, where HongKong books
                            // "Consulting Services"; the On Call wording follows the same pattern.
                            Title = "On Site",
                            CanEditActivity = false,
                            Activity = "Legal Assignment Services",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("caltick.png"),
                        new ActivityInfo
                        {
                            Title = "On Site Addtl.",
                            CanEditActivity = false,
                            Activity = "Additional hours worked beyond assignment hours",
                            Color = "#b9def0"
                        }.SetIconFromPlatformFile("calplus.png"),
                        new ActivityInfo
                        {
                            Title = "On Call",
                            CanEditActivity = false,
                            Activity = "On Call Legal Assignment Services",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("calempty.png"),
                        new ActivityInfo
                        {
                            Title = "Annual Leave",
                            CanEditActivity = false,
                            Activity = "Annual Leave",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("plane.png"),
                        new ActivityInfo
                        {
                            Title = "Sick Leave",
                            CanEditActivity = false,
                            Activity = "Sick Leave",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("house.png"),
                        new ActivityInfo
                        {
                            Title = "Other",
                            CanEditActivity = true,
                            Color = "#b9def0",
                            Activities = new[] {"Childcare Leave Paid", "Pro Bono", "Other"}
                        }.SetIconFromPlatformFile("pencil.png")
                    };

                // Reached only from SyncSystemID 8. It has its own enum value, but its buttons
                // match HongKong's, so the enum separates billing systems that currently share one
                // output.
                case Regions.HongKongUSD:
                    return new[]
                    {
                        new ActivityInfo
                        {
                            Title = "On Site",
                            CanEditActivity = false,
                            Activity = "Consulting Services",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("caltick.png"),
                        new ActivityInfo
                        {
                            Title = "On Site Addtl.",
                            CanEditActivity = false,
                            Activity = "Additional hours worked beyond assignment hours",
                            Color = "#b9def0"
                        }.SetIconFromPlatformFile("calplus.png"),
                        new ActivityInfo
                        {
                            Title = "On Call",
                            CanEditActivity = false,
                            Activity = "On Call Consulting Services",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("calempty.png"),
                        new ActivityInfo
                        {
                            Title = "Annual Leave",
                            CanEditActivity = false,
                            Activity = "Annual Leave",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("plane.png"),
                        new ActivityInfo
                        {
                            Title = "Sick Leave",
                            CanEditActivity = false,
                            Activity = "Sick Leave",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("house.png"),
                        new ActivityInfo
                        {
                            Title = "Other",
                            CanEditActivity = true,
                            Color = "#b9def0",
                            Activities = new [] {"Pro Bono", "Other"}
                        }.SetIconFromPlatformFile("pencil.png")
                    };

                // London swaps the second and third buttons' icons and colours, and its "Other" is
                // fixed to one activity rather than editable.
                case Regions.London:
                    // Reached only from SyncSystemID 12.
                    return new[]
                    {
                        new ActivityInfo
                        {
                            // London is the only region where every button, including the pencil
                            // one, has CanEditActivity false. Its Activities list is never set. On
                            // Site books "Legal Assignment (days)" while On Call books "Legal
                            // Assignment", so the two differ only by that suffix.
                            Title = "On Site",
                            CanEditActivity = false,
                            Activity = "Legal Assignment (days)",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("caltick.png"),
                        new ActivityInfo
                        {
                            Title = "On Call",
                            CanEditActivity = false,
                            Activity = "Legal Assignment",
                            Color = "#b9def0"
                        }.SetIconFromPlatformFile("calempty.png"),
                        new ActivityInfo
                        {
                            Title = "Agreed Exceptions",
                            CanEditActivity = false,
                            Activity = "Pre-agreed exceptional chargeable time",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("calplus.png"),
                        new ActivityInfo
                        {
                            Title = "Annual Leave",
                            CanEditActivity = false,
                            Activity = "Annual Leave",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("plane.png"),
                        new ActivityInfo
                        {
                            Title = "Sick Leave",
                            CanEditActivity = false,
                            Activity = "Sick Leave",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("house.png"),
                        new ActivityInfo
                        {
                            Title = "Other",
                            CanEditActivity = false,
                            Color = "#b9def0",
                            Activity = "Non-chargeable time"
                        }.SetIconFromPlatformFile("pencil.png")
                    };
                // Both Dubai ids share one list, which uses project assignment wording for On Site
                // and secondment wording for the rest.
                case Regions.Dubai1:
                // Dubai1 has no statements of its own and falls through to Dubai2's body. C#
                // allows this only because the case label is empty.
                case Regions.Dubai2:
                    // Apart from On Site's Activity, this list matches the Aus set field for
                    // field, including Other's three choices.
                    return new[]
                    {
                        new ActivityInfo
                        {
                            Title = "On Site",
                            CanEditActivity = false,
                            Activity = "Project Assignment Services",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("caltick.png"),
                        new ActivityInfo
                        {
                            Title = "On Site Addtl.",
                            CanEditActivity = false,
                            Activity = "Additional hours worked beyond secondment hours",
                            Color = "#b9def0"
                        }.SetIconFromPlatformFile("calplus.png"),
                        new ActivityInfo
                        {
                            Title = "On Call",
                            CanEditActivity = false,
                            Activity = "On Call Legal Secondment Services",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("calempty.png"),
                        new ActivityInfo
                        {
                            Title = "Annual Leave",
                            CanEditActivity = false,
                            Activity = "Annual Leave",
                            Color = "#d9e0af"
                        }.SetIconFromPlatformFile("plane.png"),
                        new ActivityInfo
                        {
                            Title = "Personal Lve.",
                            CanEditActivity = false,
                            Activity = "Personal Leave",
                            Color = "#e8e28b"
                        }.SetIconFromPlatformFile("house.png"),
                        new ActivityInfo
                        {
                            Title = "Other",
                            CanEditActivity = true,
                            Color = "#b9def0",
                            Activities = new []{ "Consulting Services", "Pro Bono", "Other"}
                        }.SetIconFromPlatformFile("pencil.png")
                    };
                // Six untitled buttons with only colours, so the grid keeps its layout when the
                // billing system is unknown.
                case Regions.Empty:
                    // The placeholders set only Color, so Title, Activity, Activities, the icon
                    // and CanEditActivity keep ActivityInfo's defaults.
                    return new[]
                    {
                        new ActivityInfo
                        {
                            // The six colours follow the same order as the Aus and Dubai sets, so
                            // the grid colours do not shift between a known and an unknown billing
                            // system.
                            Color = "#e8e28b"
                        },
                        new ActivityInfo
                        {
                            Color = "#b9def0"
                        },
                        new ActivityInfo
                        {
                            Color = "#d9e0af"
                        },
                        new ActivityInfo
                        {
                            Color = "#d9e0af"
                        },
                        new ActivityInfo
                        {
                            Color = "#e8e28b"
                        },
                        new ActivityInfo
                        {
                            Color = "#b9def0"
                        }
                    };
                // Unreachable with the current enum values; an unhandled new region would show no
                // buttons.
                default:
                    // This gives the same zero-length result as a null matter in GetActivityFor,
                    // not the placeholder grid.
                    return new ActivityInfo[0];
            }
        }

        /// <summary>
        /// Region values only matter inside this class; their order has no effect, since lookups go
        /// by name.
        /// </summary>
        enum Regions
        {
            /// <summary>
            /// No values are assigned, so Aus is 0 and each later name is one more. These numbers
            /// are unrelated to the SyncSystemID values mapped to them: Aus is 0 but comes from id
            /// 1, and London is 5 but comes from id 12.
            /// </summary>
            Aus,
            Consulting,
            Singapore,
            HongKong,
            HongKongUSD,
            London,
            Dubai1,
            Dubai2,
            /// <summary>
            /// Empty is the fallback target of GetRegionFromSource, but default(Regions) is Aus,
            /// not Empty, so an uninitialised Regions value would pick the Aus buttons.
            /// </summary>
            Empty
        }
    }
}
