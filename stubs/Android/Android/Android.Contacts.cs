// Stand-in for Mono.Android: the contacts provider's phone numbers (android.provider.ContactsContract) and the
// cursor a content query answers with (android.database). The device's contacts are in Android.Emulation.Contacts.
using System;
using System.Collections.Generic;

namespace Android.Provider
{
    public static class ContactsContract
    {
        public static class CommonDataKinds
        {
            public static class Phone
            {
                /// <summary>Every phone number of every contact; a picked one is this folder's data/ID.</summary>
                public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.contacts/data/phones");

                public const string Number = "data1";
            }
        }
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
    }

    /// <summary>A cursor over rows held in memory; it starts before the first row.</summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns;
        readonly List<object[]> _rows = new List<object[]>();
        int _position = -1;

        public MatrixCursor(string[] columnNames)
        {
            _columns = columnNames;
        }

        public void AddRow(object[] columnValues) => _rows.Add(columnValues);

        public bool MoveToFirst()
        {
            _position = 0;
            return _rows.Count > 0;
        }

        public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);

        public string GetString(int columnIndex) => _rows[_position][columnIndex]?.ToString();

        public void Dispose() => _rows.Clear();
    }
}
