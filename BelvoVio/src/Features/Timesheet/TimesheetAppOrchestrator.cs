/*
 * Forwards timesheet commands to the Timesheet member of AppController, with one Process method
 * per command type. Each returns an observable whose body calls the matching method and returns
 * null in place of a disposable, and none emits events to its observer. Creating a single timeslip
 * also records its note among the recent narratives in the app settings.
 */
using System;
using System.Linq;
using System.Reactive;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Commands;
using BelvoVio.GraphQL.App;

namespace BelvoVio.Features.Timesheet
{
    public class TimesheetAppOrchestrator : IEventProcessor<UpdateTimeslipCommand>,
                                            IEventProcessor<CreateTimeslipCommand>,
                                            IEventProcessor<RemoveTimeslipCommand>,
                                            IEventProcessor<SubmitTimeslipCommand>,
                                            IEventProcessor<SubmitMultipleTimeslipsCommand>,
                                            IEventProcessor<CreateMutlipleTimeslipsCommand>

    {
        /// <summary>
        /// The controller whose Timesheet and Settings members every command works through.
        /// </summary>
        private readonly AppController _app;

        public TimesheetAppOrchestrator(AppController app)
        {
            _app = app;
        }
        public IObservable<IEvent> Process(UpdateTimeslipCommand evt)
        {
            return RrObservable.Create<IEvent>(o =>
                                               {
                                                  _app.Timesheet.UpdateTimeslip(evt);
                                                   

                                                   return null;
                                               });
        }

        /// <summary>
        /// Creates the timeslip first, then adds its note to RecentNarratives unless the note
        /// equals the activity description. Example: description "Meeting" with note "Meeting"
        /// records nothing, while note "Client call" appends an entry stamped with DateTime.Now.
        /// The note is appended even when the same text is already in the list, and this method
        /// applies no size limit.
        /// </summary>
        public IObservable<IEvent> Process(CreateTimeslipCommand evt)
        {
            return RrObservable.Create<IEvent>(o =>
                                               {
                                                    _app.Timesheet.CreateTimeslip(evt);
                                                   if (evt.Timeslip.ActivityDescription == evt.Timeslip.Note)
                                                   {
                                                       return null;
                                                   }
                                                   // The settings array is copied into a list,
                                                   // extended, and written back as a new array, so the
                                                   // property is replaced as a whole rather than
                                                   // changed in place.
                                                   var narratives = _app.Settings.RecentNarratives.ToList();

                                                   narratives.Add(new RecentNarrative() {StringValue =  evt.Timeslip.Note,TextDate = DateTime.Now });

                                                   _app.Settings.RecentNarratives = narratives.ToArray();

                                                   return null;
                                               });
        }

        public IObservable<IEvent> Process(RemoveTimeslipCommand evt)
        {
            return RrObservable.Create<IEvent>(o =>
                                               {
                                                   _app.Timesheet.RemoveTimeslip(evt);

                                                   return null;
                                               });
        }

        public IObservable<IEvent> Process(SubmitTimeslipCommand evt)
        {
             
            return RrObservable.Create<IEvent>(o =>
                                               {
                                                   _app.Timesheet.SubmitTimeslip(evt);


                                                   return null;
                                               });
        }

        /// <summary>
        /// Passes only the list of timeslip ids, unlike the multiple-create command, which is
        /// passed whole.
        /// </summary>
        public IObservable<IEvent> Process(SubmitMultipleTimeslipsCommand @event)
        {
            
            return RrObservable.Create<IEvent>(o =>
                                               {
                                                   _app.Timesheet.SubmitMultipleTimeslips(@event.TimeslipIds);
                                                   return null;
                                               });
        }

        /// <summary>
        /// The whole command goes to CreateMultipleTimeslips, and no recent narratives are recorded
        /// on this path.
        /// </summary>
        public IObservable<IEvent> Process(CreateMutlipleTimeslipsCommand @event)
        {
            return RrObservable.Create<IEvent>(o =>
                                               {
                                                   _app.Timesheet.CreateMultipleTimeslips(@event);
                                                   return null;
                                               });
        }
    }
}
