/*
 * Describes a push-notification registration mutation whose Variables carry a device handle and a
 * channel chosen from the platform; the handle constructor fills and adds them, while the
 * parameterless constructor adds none.
 */
namespace BelvoVio.GraphQL.Client.Mutation
{
    using Xamarin.Forms;
    using Query.Generic;

    public class RegisterForPushNotificationsQuery : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public bool RegisterForPushNotifications { get; set; }

        public RegisterForPushNotificationsQuery()
        {

        }

        public RegisterForPushNotificationsQuery(string deviceHandle)
        {
            // Every platform other than Android is registered on the iOS channel.
            Variables variables = new Variables
            {
                DeviceHandle = deviceHandle,
                NotificationChannel =
                    Device.OS == TargetPlatform.Android ? DeviceType.Android : DeviceType.I_OS
            };
            AddVariables(variables);
        }

        /// <summary>
        /// Declared with new, so it hides any inherited member named Variables; the attribute on
        /// the bool property refers to this nested type.
        /// </summary>
        public new class Variables : GenericParams
        {
            public string DeviceHandle { get; set; }
            public DeviceType NotificationChannel { get; set; }
        }
    }
}
