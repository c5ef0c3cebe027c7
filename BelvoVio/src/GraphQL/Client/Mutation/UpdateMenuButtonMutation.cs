/*
 * Same shape as the connect version, but the result field is UpdateMobileMenuButtons;
 * menuButtonJson goes into MenuButtonsJson as given.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class UpdateMenuButtonMutation : GraphMutation
    {
        public UpdateMenuButtonMutation()
        {
        }
            
        public UpdateMenuButtonMutation(string menuButtonJson)
        {
            AddVariables(new Variables()
            {
                MenuButtonsJson = menuButtonJson
            });
        }
            
        [GraphVariables(typeof(Variables))]
        public bool? UpdateMobileMenuButtons { get; set; }

        public class Variables : GenericParams
        {
            public string MenuButtonsJson { get; set; }

        }
    }
}
