/*
 * Maintains two narrative lists for timesheets, defaults and recently used entries, each held in a
 * BehaviorSubject so that subscribers get the current list at once. Adding a narrative updates the
 * subject and logs a domain event on Output. For recent narratives it also writes the list back to
 * the time-recording settings the list was seeded from. Narratives compare by text, which keeps
 * duplicate texts out of both lists.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet
{
    using System;
    using System.Linq;
    using System.Reactive.Subjects;
    using System.Reactive.Linq;
    using MelnoMex.BelvoVio.Domain.Client.Events;
    public class RvTimesheetNarratives : RvFeature
    {
        private readonly BehaviorSubject<RvTimesheetDefaultNarrative[]> _default;
        private readonly BehaviorSubject<RvTimesheetRecentNarrative[]> _recent;
        private RvTimeRecordingSettings _settings;

        public RvTimesheetNarratives(RvTimeRecordingSettings settings)
        {
            _settings = settings;
            _default = new BehaviorSubject<RvTimesheetDefaultNarrative[]>(new RvTimesheetDefaultNarrative[0] { } );
            _recent = new BehaviorSubject<RvTimesheetRecentNarrative[]>(_settings.RecentNarratives);
        }

        public IObservable<RvTimesheetDefaultNarrative[]> Default { get { return _default; } }
        /// <summary>
        /// Sorts newest first on each emission, whereas the stored order is insertion order.
        /// </summary>
        public IObservable<RvTimesheetRecentNarrative[]> Recent { get { return _recent.Select(s => s.OrderByDescending(n=>n.EnteredAt).ToArray()); } }

        internal void SpecifyDefaultNarrative(string narrative)
        {
            var newDefaultNarrative = new RvTimesheetDefaultNarrative(narrative);
            // Union compares by narrative text, so specifying a text already present leaves the
            // list unchanged, though the event is still logged.
            _default.OnNext(_default.Value.Union(newDefaultNarrative.AsArray()).ToArray());
            LogChange(new DefaultNarrativeLogged(newDefaultNarrative));
        }

        internal void LogRecentNarrative(string narrative, DateTime? timeEntered=null)
        {
            var newNarrative = new RvTimesheetRecentNarrative(narrative, timeEntered);
            // Dropping entries with the same text keeps one entry per text, carrying the latest
            // time. For example, with [a@9:00, b@9:05], logging a at 9:10 stores [b@9:05, a@9:10],
            // which Recent yields as a, b.
            _recent.OnNext(_recent.Value.Where(n => n.Narrative != newNarrative.Narrative).Union(new[] { newNarrative }).ToArray());
            _settings.RecentNarratives = _recent.Value;
            LogChange(new RecentNarrativeLogged(newNarrative));            
        }
    }
    public class RvTimesheetDefaultNarrative
    {
        public string Narrative { get; protected set; }
        public RvTimesheetDefaultNarrative(string narrative)
        {
            Narrative = narrative;
        }

        public override bool Equals(object obj)
        {
            if(!(obj is RvTimesheetDefaultNarrative)) return false; 
            return Equals((RvTimesheetDefaultNarrative)obj);
        }

        protected bool Equals(RvTimesheetDefaultNarrative other)
        {
            return string.Equals(Narrative, other.Narrative);
        }

        public override int GetHashCode()
        {
            // Null narratives hash to 0, and equal texts give equal hashes, matching the text-only
            // comparison above.
            return Narrative == null ? 0 : Narrative.GetHashCode();
        }
    }

    public class RvTimesheetRecentNarrative : RvTimesheetDefaultNarrative
    {
        public DateTime EnteredAt { get; private set; }

        public RvTimesheetRecentNarrative(string narrative, DateTime? timeEntered=null)
            : base(narrative)
        {
            // Without a supplied time, the local current time is used.
            EnteredAt = timeEntered ?? DateTime.Now;
        }
        protected bool Equals(RvTimesheetRecentNarrative other)
        {
            return string.Equals(Narrative, other.Narrative) && EnteredAt == other.EnteredAt;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (base.GetHashCode()*397) ^ EnteredAt.GetHashCode();
            }
        }
    }
}
