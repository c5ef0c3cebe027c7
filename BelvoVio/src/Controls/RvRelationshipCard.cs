/*
 * Shows a matter-party relationship as a one-column grid whose rows are rebuilt on the UI
 * scheduler each time Relationship changes. Individuals and organisations from the relationship
 * become party cards that carry the three contact commands. The cards are sorted by SortOrder and
 * placed below an optional bold label holding the long description. The commands are copied into
 * each card only while that rebuild runs, so they must be set before Relationship for the cards to
 * get them; changing a command later does not reach cards already built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Input;
using OxyPlot;
using OxyPlot.Series;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Party;
using Splat;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class RvRelationshipCard : Grid
    {
        /// <summary>
        /// It defaults to null, so the grid stays empty until a relationship is assigned.
        /// </summary>
        public static readonly BindableProperty RelationshipProperty =
            BindableProperty.Create<RvRelationshipCard, MatterPartyRelationship>(p => p.Relationship, null,
                BindingMode.TwoWay);

        public static readonly BindableProperty PhoneCommandProperty =
            BindableProperty.Create<RvRelationshipCard, ICommand>(p => p.PhoneCommand, null,
                BindingMode.TwoWay);

        public static readonly BindableProperty AddressCommandProperty =
            BindableProperty.Create<RvRelationshipCard, ICommand>(p => p.AddressCommand, null,
                BindingMode.TwoWay);

        public static readonly BindableProperty EmailCommandProperty =
            BindableProperty.Create<RvMatterContactCard, ICommand>(
                p => p.EmailCommand, null,
                BindingMode.TwoWay);

        public MatterPartyRelationship Relationship
        {
            get { return (MatterPartyRelationship)GetValue(RelationshipProperty); }
            set
            {
                // Assigning an equal value returns early, so no change notification is raised and
                // no rebuild is caused by re-setting the same relationship.
                if (Equals(Relationship, value))
                    return;

                SetValue(RelationshipProperty, value);
                OnPropertyChanged(nameof(Relationship));
            }
        }

        public ICommand PhoneCommand
        {
            get { return (ICommand)GetValue(PhoneCommandProperty); }
            set
            {
                if (Equals(PhoneCommand, value))
                    return;

                SetValue(PhoneCommandProperty, value);
                OnPropertyChanged(nameof(PhoneCommand));
            }
        }

        public ICommand AddressCommand
        {
            get { return (ICommand)GetValue(AddressCommandProperty); }
            set
            {
                if (Equals(AddressCommand, value))
                    return;

                SetValue(AddressCommandProperty, value);
                OnPropertyChanged(nameof(AddressCommand));
            }
        }

        public ICommand EmailCommand
        {
            get { return (ICommand)GetValue(EmailCommandProperty); }
            set
            {
                if (Equals(EmailCommand, value))
                    return;

                SetValue(EmailCommandProperty, value);
                OnPropertyChanged(nameof(EmailCommand));
            }
        }

        public RvRelationshipCard()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            RowSpacing = 0;

            this.OnReaction(p => p.Relationship, true, RxRvApp.UIScheduler)
                .Do(current =>
                {
                    // A null relationship leaves the rows already built in place instead of
                    // clearing the grid.
                    if (current == null)
                        return;

                    // Both collections are cleared together so old cards and their row definitions
                    // do not pile up under the new ones.
                    Children.Clear();
                    RowDefinitions.Clear();

                    var cards = new List<RvMatterPartyCard>();

                    // Either collection may be null; in that case it just adds no cards.
                    if (current.Individuals != null)
                        foreach (var individual in current.Individuals)
                        {
                            var card = new RvMatterIndividualCard
                            {
                                SortOrder = individual.SortOrder,
                                Individual = individual,
                                AddressCommand = AddressCommand,
                                PhoneCommand = PhoneCommand,
                                EmailCommand = EmailCommand
                            };

                            cards.Add(card);
                        }

                    // Organisation cards also receive the organisation's related individuals as
                    // their Contacts list.
                    if (current.Organisations != null)
                        foreach (var org in current.Organisations)
                        {
                            // The commands go in ahead of Organisation, whose reaction builds the
                            // contact cards at once with the commands as they are then.
                            var card = new RvMatterOrganisationCard
                            {
                                SortOrder = org.SortOrder,
                                AddressCommand = AddressCommand,
                                PhoneCommand = PhoneCommand,
                                EmailCommand = EmailCommand,
                                Organisation = org,
                                Contacts = org.RelatedIndividuals.ToList()
                            };

                            cards.Add(card);
                        }
                        
                    // OrderBy is a stable sort, so cards with the same SortOrder keep individuals
                    // ahead of organisations, each in source order. For example, an individual
                    // with order 2 and an organisation with order 1 end up with the organisation
                    // first.
                    cards = cards.OrderBy(s => s.SortOrder).ToList();

                    // Index is the next free grid row. When a description is present, the label
                    // takes row 0 and the cards start at row 1; otherwise the first card is at row
                    // 0.
                    var index = 0;
                    if (!current.LongDescription.IsNullOrWhitespace())
                    {
                        RowDefinitions.Add(new RowDefinition
                        {
                            Height = GridLength.Auto
                        });

                        var label = new Label
                        {
                            Style = AppConst.Bold,
                            FontAttributes = FontAttributes.Bold,
                            Text = current.LongDescription,
                            Margin = new Thickness(0, 0, 0, 5)
                        };

                        // The label is not given a RowProperty, so it sits in the default row 0
                        // that the row definition above reserves.
                        Children.Add(label);

                        index++;
                    }

                    foreach (var card in cards)
                    {
                        // Each card gets its own Auto-height row, so the grid grows to fit however
                        // many cards there are.
                        RowDefinitions.Add(new RowDefinition
                        {
                            Height = GridLength.Auto
                        });

                        // The row is set before the card is added, so each card goes straight into
                        // its own row instead of stacking in row 0.
                        card.SetValue(RowProperty, index);

                        Children.Add(card);

                        index++;
                    }
                }).Until();
        }
    }
}
