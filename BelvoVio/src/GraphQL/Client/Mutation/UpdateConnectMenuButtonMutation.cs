/*
 * Carries a caller-built JSON string as MenuButtonsJson, with the nullable result in
 * UpdateConnectMenuButtons.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class UpdateConnectMenuButtonMutation : GraphMutation
    {
        public UpdateConnectMenuButtonMutation()
        {
        }
            
        public UpdateConnectMenuButtonMutation(string menuButtonJson)
        {
            AddVariables(new Variables()
            {
                MenuButtonsJson = menuButtonJson
            });
        }
            
        /// <summary>
        /// bool?, so a missing result is null rather than false.
        /// </summary>
        [GraphVariables(typeof(Variables))]
        public bool? UpdateConnectMenuButtons { get; set; }

        public class Variables : GenericParams
        {
            public string MenuButtonsJson { get; set; }

        }
    }
}
