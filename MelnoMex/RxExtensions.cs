using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using MelnoMex.Interfaces.Client.Logging;
using Newtonsoft.Json;

namespace MelnoMex
{
    /// <summary>
    /// Reactive and copying helpers every MelnoMex namespace sees without a using.
    /// </summary>
    public static class RxExtensions
    {
        /// <summary>
        /// Blocks until the sequence ends and gives its last value, or default(T) when it ends
        /// without one (a no-op service's empty answer); an error is thrown here.
        /// </summary>
        public static T WaitR<T>(this IObservable<T> source)
        {
            return source.LastOrDefaultAsync().Wait();
        }

        /// <summary>
        /// Blocks for the task's result; the task's own exception is thrown, not an
        /// AggregateException.
        /// </summary>
        public static T WaitR<T>(this Task<T> task)
        {
            return task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the action once the subscription ends, however it ends (completed, failed or
        /// disposed).
        /// </summary>
        public static IObservable<T> FinallyR<T>(this IObservable<T> source, Action action)
        {
            return source.Finally(action);
        }

        /// <summary>
        /// The value the sequence has now (a behaviour or replay subject's latest), or waits for
        /// its first.
        /// </summary>
        public static T Value<T>(this IObservable<T> source)
        {
            return source.Take(1).Wait();
        }

        /// <summary>
        /// Subscribes; an error goes to the reporter's OnError instead of being thrown.
        /// </summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, IReportStatus reporter, Action<T> onNext)
        {
            return source.Subscribe(onNext, reporter.OnError);
        }

        /// <summary>
        /// A copy that shares nothing with the original, made through JSON: every property with a
        /// getter and any setter is copied; fields are not.
        /// </summary>
        public static T MakeDeepCopy<T>(this T source)
        {
            if (source == null) return default(T);

            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, CopySettings), CopySettings);
        }

        private static readonly JsonSerializerSettings CopySettings = new JsonSerializerSettings
        {
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new PrivateSetterResolver()
        };

        /// <summary>
        /// Lets a copy set properties whose setters are not public.
        /// </summary>
        private class PrivateSetterResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                var info = member as System.Reflection.PropertyInfo;
                if (info != null && info.SetMethod != null) property.Writable = true;
                return property;
            }
        }

        public static T[] AsArray<T>(this T item)
        {
            return new[] { item };
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items) action(item);
        }
    }
}
