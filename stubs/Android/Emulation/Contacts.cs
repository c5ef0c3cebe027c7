// Stand-in device: the phone's contacts, read from contacts.txt beside the device (one "name, phone number" a
// line); the Contacts app that picks a phone number for an app, and the contacts provider that answers its query.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Database;
using PhoneNumbers = Android.Provider.ContactsContract.CommonDataKinds.Phone;

namespace Android.Emulation
{
    static class Contacts
    {
        static readonly string DataFolder = PhoneNumbers.ContentUri.ToString().Substring(0, PhoneNumbers.ContentUri.ToString().LastIndexOf('/') + 1);

        /// <summary>Name and number of each contact; a contact's ID is its line among them, from 1.</summary>
        static List<(string Name, string Number)> All()
        {
            var file = Path.Combine(Path.GetDirectoryName(typeof(Contacts).Assembly.Location), "contacts.txt");
            if (!File.Exists(file)) return new List<(string, string)>();
            return File.ReadAllLines(file).Where(l => l.Contains(',') && !l.StartsWith("#"))
                .Select(l => (l.Substring(0, l.IndexOf(',')).Trim(), l.Substring(l.IndexOf(',') + 1).Trim())).ToList();
        }

        /// <summary>The Contacts app asked to pick a phone number: each contact is a choice that returns its number's URI.</summary>
        public static OtherApps.Target Picker(Intent intent)
        {
            if (intent.Data?.ToString() != PhoneNumbers.ContentUri.ToString()) return null;
            var contacts = All();
            return new OtherApps.Target
            {
                Name = "Contacts",
                Summary = "choose a phone number",
                Choices = contacts.Select((c, i) => (c.Name + " - " + c.Number, new Intent().SetData(Net.Uri.Parse(DataFolder + (i + 1))))).ToList(),
            };
        }

        /// <summary>The phone numbers under the URI (all of them, or the picked one), with the asked-for columns.</summary>
        public static ICursor Query(Net.Uri uri, string[] projection)
        {
            var text = uri.ToString();
            if (!text.StartsWith(DataFolder)) return null;
            var contacts = All();
            var cursor = new MatrixCursor(projection);
            for (var i = 0; i < contacts.Count; i++)
            {
                if (text != PhoneNumbers.ContentUri.ToString() && text != DataFolder + (i + 1)) continue;
                cursor.AddRow(projection.Select(c => c == PhoneNumbers.Number ? contacts[i].Number : null).ToArray<object>());
            }
            return cursor;
        }
    }
}
