/*
 * Calls a phone number, with a useSkype flag defaulting to false, returning an observable nullable
 * time span.
 */
using System;

namespace BelvoVio.Features.Phone
{
    public interface IDialNumbers
    {
        IObservable<TimeSpan?> Call(string phoneNumber, bool useSkype = false);
    }
}
