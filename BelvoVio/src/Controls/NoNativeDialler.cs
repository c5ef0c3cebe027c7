/*
 * Implements IDialNumbers without dialling; Call ignores its arguments and returns a null
 * TimeSpan? as an observable.
 */
using BelvoVio.Features.Phone;
using System;
using System.Reactive;
using MelnoMex.Common.Client.Extensions;

namespace BelvoVio.Controls
{
public class NoNativeDialler : IDialNumbers
{
    public IObservable<TimeSpan?> Call(string phoneNumber, bool useSkype)
    {
        return default(TimeSpan?).ToObservable();
    }
  }
}
