using System.Collections;
using System.Threading.Tasks;
using SQLite;

namespace MelnoMex.Common.Client.Extensions.System
{
    /// <summary>
    /// The writes the app makes to its local SQLite store, each returning the number of rows
    /// changed.
    /// </summary>
    public class BaseOperations
    {
        private readonly SQLiteAsyncConnection _connection;

        public BaseOperations(SQLiteAsyncConnection connection)
        {
            _connection = connection;
        }

        public Task<int> InsertAsync(object item) => _connection.InsertAsync(item);

        public Task<int> InsertAllAsync(IEnumerable items) => _connection.InsertAllAsync(items);

        public Task<int> UpdateAsync(object item) => _connection.UpdateAsync(item);

        public Task<int> UpdateAllAsync(IEnumerable items) => _connection.UpdateAllAsync(items);

        public Task<int> DeleteAsync(object item) => _connection.DeleteAsync(item);

        public Task<int> DeleteAllAsync<T>() => _connection.DeleteAllAsync<T>();
    }
}
