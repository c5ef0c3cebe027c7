/*
 * Sends a caller-built JSON string as ActivityButtonsJson; the result field has a different name,
 * UpdateTimeMenuButtons.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class UpdateActivityButtonMutation : GraphMutation
    {
        public UpdateActivityButtonMutation()
        {
        }
            
        /// <summary>
        /// The string is passed through unchanged; nothing here parses or validates it.
        /// </summary>
        public UpdateActivityButtonMutation(string activityButtonJson)
        {
            AddVariables(new Variables()
            {
                ActivityButtonsJson = activityButtonJson
            });
        }
            
        [GraphVariables(typeof(Variables))]
        public bool? UpdateTimeMenuButtons { get; set; }

        public class Variables : GenericParams
        {
            public string ActivityButtonsJson { get; set; }

        }
    }
}
