/*
 * Keeps a map from file number to RvDocuments inside a shared Documents object, and tells
 * subscribers when one file's documents are replaced. AddDocuments(RvDocuments) stores or
 * overwrites the entry, then pushes the file number through _documentsChanged. MatterSubscription
 * filters that stream for one file number and reads the map again on each match. ClearDocuments
 * and the string overload of AddDocuments change the map without notifying anyone.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MelnoMex.BelvoVio.Client.App;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Read;

namespace MelnoMex.BelvoVio.Domain.Client.App.Documents
{
    public class RvDocumentDetails : RvFeatureWithEstimate
    {
        private readonly global::MelnoMex.BelvoVio.Client.App.Documents _documents;
        private Subject<string> _documentsChanged;

        public RvDocumentDetails(global::MelnoMex.BelvoVio.Client.App.Documents documents)
        {
            _documentsChanged = new Subject<string>();
            _documents = documents;
        }

        /// <summary>
        /// Each call creates its own Subject. Only changes pushed after the call are emitted, and
        /// the current entry is not replayed to a new subscriber.
        /// </summary>
        public IObservable<RvDocuments> MatterSubscription(string filenumber)
        {
            var sub = new Subject<RvDocuments>();
            _documentsChanged.Subscribe(s =>
            {
                if (s == filenumber)
                    sub.OnNext(GetByFileNumber(filenumber));
            });

            return sub;
        }

        public RvDocuments GetByFileNumber(string filenumber)
        {
            // The dictionary indexer throws KeyNotFoundException when the file number has no
            // entry.
            return _documents.ByFileNumber[filenumber];
        }

        public void ClearDocuments(string filenumber)
        {
            _documents.ByFileNumber[filenumber] = new RvDocuments(filenumber);
        }

        public void AddDocuments(string filenumber)
        {
            // An existing entry is left as it is, so calling this twice with the same file number
            // keeps the first RvDocuments.
            if (!_documents.ByFileNumber.ContainsKey(filenumber))
            {
                _documents.ByFileNumber.Add(filenumber, new RvDocuments(filenumber));
            }   
        }

        public void AddDocuments(RvDocuments document)
        {
            // Creates the map when it is null; the other members assume it already exists.
            _documents.ByFileNumber = _documents.ByFileNumber ?? new System.Collections.Generic.Dictionary<string, RvDocuments>();

            if (!_documents.ByFileNumber.ContainsKey(document.FileNumber))
            {
                _documents.ByFileNumber.Add(document.FileNumber, document);
            }
            else
            {
                _documents.ByFileNumber[document.FileNumber] = document;
            }

            // The notification comes after the store, so a subscriber that reads the map back
            // through GetByFileNumber sees the new value.
            _documentsChanged.OnNext(document.FileNumber);
        }
    }
}
