// Stand-in for Xamarin.Essentials (its served build throws on every call): called members only.
using System;

namespace Xamarin.Essentials
{
    /// <summary>Thrown when the device lacks what a call needs.</summary>
    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }
}
