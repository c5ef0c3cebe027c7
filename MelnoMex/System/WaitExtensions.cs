using System.Threading.Tasks;

namespace System
{
    public static class WaitExtensions
    {
        /// <summary>
        /// Waits for the task and gives its result; a failure is thrown as the task's own
        /// exception, not wrapped in an AggregateException.
        /// </summary>
        public static T WaitR<T>(this Task<T> task)
        {
            return task.GetAwaiter().GetResult();
        }

        public static void WaitR(this Task task)
        {
            task.GetAwaiter().GetResult();
        }
    }
}
