/*
 * Describes an update prompt as an IUserAction whose properties are all set once in the
 * constructor and are read-only afterwards, because every setter is private.
 */
using MelnoMex.Interfaces.Client.Events;
using System;

namespace BelvoVio.Features.Alerts
{
    public class UpdateApp : IUserAction
    {
        public string Title { get; private set; }
        public string Content { get; private set; }
        public string CancelText { get; private set; }
        public string OkText { get; private set; }
        public Action UpdateAction { get; private set; }

        /// <summary>
        /// All texts are fixed; the update action opens the app's store page.
        /// </summary>
        public UpdateApp()
        {
            Title = "Update available";
            Content = "You are not using the latest version of the app, click to update";
            OkText = "Update";
            CancelText = "Not Now";
            // The store page opens only when a caller invokes UpdateAction; creating this object
            // does not open it.
            UpdateAction = () =>
            {
                AppConst.Version.OpenAppInStore();
            };
        }
    }
}
