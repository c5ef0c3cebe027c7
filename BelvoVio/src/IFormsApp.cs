/*
 * Exposes an app's property dictionary and an asynchronous save of those properties.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelvoVio
{
    public interface IFormsApp
    {
        Task SavePropertiesAsync();
        IDictionary<string, object> Properties { get; }
    }
}
