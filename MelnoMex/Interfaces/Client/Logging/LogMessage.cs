/*
 * Generic log entry stamped with local time when it is created, and holding a reporter name, a
 * level and a message of any type.
 */
using System;
using MelnoMex.Core.Interfaces.Logging;

namespace MelnoMex.Interfaces.Client.Logging
{
    public class LogMessage<T>
    {
        public LogMessage()
        {
            Timestamp = DateTime.Now;
        }

        public DateTime Timestamp { get; set; }

        public string Reporter { get; set; }

        public T Message { get; set; }

        public LogLevel Level { get; set; }

        public override string ToString()
        {
            // The thread id comes first, padded to two digits, then the time, level, reporter and
            // text, as in [07][14:03:05.1234][Level][Reporter] text. A message equal to default(T)
            // prints a placeholder; for a value type such as int, that includes 0.
            return string.Format("[{4:00}][{0:HH:mm:ss.ffff}][{1}][{2}] {3}",
                Timestamp,
                Level,
                Reporter,
                Equals(Message, default(T)) ? "(null message logged)" : Message.ToString(),
                Environment.CurrentManagedThreadId);
        }
    }
}
