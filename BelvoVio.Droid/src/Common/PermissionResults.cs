/*
 * Pairs a string called Intent with a granted-or-denied Android Permission value.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Belvovio.Droid.Common
{
    public class PermissionResults
    {
        public string Intent { get; set; }
        public Permission Result { get; set; }
    }
}
