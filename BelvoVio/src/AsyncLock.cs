/*
 * Gives async code mutual exclusion: LockAsync waits on a semaphore created with a count of one
 * and returns a Releaser whose Dispose releases it, so callers write using (await l.LockAsync()).
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BelvoVio
{
    public class AsyncLock
    {
        readonly AsyncSemaphore m_semaphore;
        /// <summary>
        /// This already completed task is returned whenever the wait finishes at once, so the
        /// uncontended path allocates no new task.
        /// </summary>
        readonly Task<Releaser> m_releaser;

        public AsyncLock()
        {
            m_semaphore = new AsyncSemaphore(1);
            m_releaser = Task.FromResult(new Releaser(this));
        }

        public Task<Releaser> LockAsync()
        {
            var wait = m_semaphore.WaitAsync();
            if (wait.IsCompleted)
            {
                return m_releaser;
            }

            return wait.ContinueWith(
                (_, state) => new Releaser((AsyncLock)state),
                this,
                CancellationToken.None,
                TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);
        }

        public struct Releaser : IDisposable
        {
            readonly AsyncLock m_toRelease;

            internal Releaser(AsyncLock toRelease)
            {
                m_toRelease = toRelease;
            }

            public void Dispose()
            {
                // A default Releaser holds no lock and releases nothing.
                if (m_toRelease != null)
                    m_toRelease.m_semaphore.Release();
            }
        }
    }
}
