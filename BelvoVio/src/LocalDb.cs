/*
 * Static wrapper over one SQLite connection. Init opens it, creates the app's tables and builds
 * Db, and it must run before anything else here. The write helpers run on the background
 * scheduler, block until the database call ends, then push the item's type onto Stream so
 * subscribers know which table changed. SelectAll reads directly and blocks the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelvoVio.Features.Alerts;

using MelnoMex.Interfaces.Client.Extensions;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using MelnoMex.Common.Client.Extensions.System;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;

using SQLite;
using System.Reactive.Subjects;
using Xamarin.Forms;


namespace BelvoVio
{
    public static class LocalDb
    {
        #region Local Properties

        static SQLiteAsyncConnection _db { get; set; }
        #endregion

        #region Stream

        /// <summary>
        /// Emits the changed table's type, not the item itself. The type is the generic argument T,
        /// so a call made with a base type reports that base type. Subscribers run on the thread
        /// that calls OnNext, which is the background scheduler for the write helpers.
        /// </summary>
        public static Subject<Type> Stream { get; set; } = new Subject<Type>();
        #endregion

        #region Database

        public static BaseOperations Db { get; set; }

        #endregion

        #region Init

        public static void Init(string dbPath)
        {
            _db = new SQLiteAsyncConnection(dbPath);

            CreateDbTable<UserActionInfo>(_db);
            CreateDbTable<SuggestedButton>(_db);

            CreateDbTable<MatterSummary>(_db);
            CreateDbTable<TimesheetActivity>(_db);
            CreateDbTable<ClientEvent>(_db);
            CreateDbTable<InProgressTimer>(_db);


            // The Setting table exists only on Windows, and ClearSettings makes the same check and
            // does nothing elsewhere.
            if (Xamarin.Forms.Device.OS == TargetPlatform.Windows)
            {
                CreateDbTable<Setting>(_db);
            }

            Db = new BaseOperations(_db);
        }
        #endregion

        #region Clear Settings

        public static void ClearSettings()
        {
            if (Xamarin.Forms.Device.OS == TargetPlatform.Windows)
            {
                _db.DropTableAsync<Setting>().Wait();

                CreateDbTable<Setting>(_db);
            }
        }
        #endregion

        #region Helpers

        public enum DbFlag
        {
            Insert,
            Update,
            Delete
        }



        /// <summary>
        /// If creating the table throws, it is dropped and created again, which discards its rows.
        /// </summary>
        public static void CreateDbTable<T>(this SQLiteAsyncConnection db)
            where T : new()
        {
            try
            {
                _db.CreateTableAsync<T>().Wait();
            }
            catch (Exception)
            {
                _db.DropTableAsync<T>().Wait();
                _db.CreateTableAsync<T>().Wait();
            }
        }


        #region Methods Using Subscribers
        public static void Notify<T>(T item)
        {
            Stream.OnNext(typeof(T));
        }

        public static void InsertAndNotify<T>(T item)
        {
            RxRvApp.BackgroundScheduler.Run(() =>
            {
                Db.InsertAsync(item).WaitR();

                Stream.OnNext(typeof(T));
            });
        }

        public static void UpdateAndNotify<T>(T item)
        {
            RxRvApp.BackgroundScheduler.Run(() =>
            {
                Db.UpdateAsync(item).WaitR();

                Stream.OnNext(typeof(T));
            });
        }

        public static void AddOrUpdate<T>(T item)
        {
            RxRvApp.BackgroundScheduler.Run(() =>
            {
                // Items with a non-zero Id are updated, and an Id of zero or a missing Id property
                // means an insert. A new SuggestedButton, whose Id is 0, is therefore inserted.
                if (item.HasProperty("Id") && (int)item.GetProperty("Id") != 0)
                {
                    Db.UpdateAsync(item).WaitR();
                }
                else
                {
                    Db.InsertAsync(item).WaitR();
                }

                Stream.OnNext(typeof(T));
            });
        }

        public static void AddAndNotify<T>(T item)
        {
            RxRvApp.BackgroundScheduler.Run(() =>
            {
                // This makes the same update-or-insert choice as AddOrUpdate.
                if (item.HasProperty("Id") && (int)item.GetProperty("Id") != 0)
                {
                    Db.UpdateAsync(item).WaitR();
                }
                else
                {
                    Db.InsertAsync(item).WaitR();
                }

                Stream.OnNext(typeof(T));
            });
        }

        public static void DeleteAndNotify<T>(T item)
        {
            RxRvApp.BackgroundScheduler.Run(() =>
            {
                Db.DeleteAsync(item).WaitR();

                Stream.OnNext(typeof(T));
            });
        }

        public static IEnumerable<T> SelectAll<T>() where T : new()
        {
            // Assumes the table is named after the class, as sqlite-net names it unless the type
            // sets another name. A null result becomes an empty list.
            return _db.QueryAsync<T>($"select * from {typeof(T).Name}").WaitR() ?? new List<T>();
        }
        #endregion
        #endregion
    }
}
