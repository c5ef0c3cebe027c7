/*
 * Keeps a dictionary of RjName by name key beside the party model, plus a subject that announces
 * each key AddName writes. NameSubscription builds a subject for one key, fed from that
 * announcement stream, so its subscriber gets the stored name each time that key is added again.
 * Nothing is replayed: a subscriber only sees names added after it subscribes.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Name.Model;
using MelnoMex.BelvoVio.Domain.Commanding;

namespace MelnoMex.BelvoVio.Domain.Client.App.Party.Model
{
    /// <summary>
    /// The parties (names) the user has opened, by name key, over the client's party state.
    /// Adding a name replaces any earlier copy and tells its subscribers.
    /// </summary>
    public class RvPartyDetails : RvFeatureWithEstimate
    {
        private readonly ICommandService _cmdService;
        private readonly Subject<string> _namesChanged = new Subject<string>();

        public RvParty Model { get; private set; }

        public Dictionary<string, RjName> Names { get; private set; }

        public RvPartyDetails(RvParty model, ICommandService cmdService)
        {
            Model = model;
            _cmdService = cmdService;
            Names = new Dictionary<string, RjName>();
        }

        public void AddName(string nameKey, RjName name)
        {
            // Indexer assignment replaces an existing entry rather than throwing on a duplicate
            // key.
            Names[nameKey] = name;
            // The dictionary is written before the key is announced, so the lookup inside
            // NameSubscription finds the new value.
            _namesChanged.OnNext(nameKey);
        }

        public RjName GetByNameKey(string nameKey)
        {
            // A missing key gives null instead of throwing.
            return Names.ContainsKey(nameKey) ? Names[nameKey] : null;
        }

        public IObservable<RjName> NameSubscription(string nameKey)
        {
            var sub = new Subject<RjName>();
            // Each call makes its own subject, and announcements for keys other than nameKey are
            // ignored.
            _namesChanged.Subscribe(s =>
            {
                if (s == nameKey) sub.OnNext(Names[s]);
            });
            return sub;
        }
    }
}
