/*
 * Turns trees of IGraphObject into GraphQL selection text by reflection, with each public property
 * naming a field. ConstructStringFromQuery sorts properties into leaf fields, inline union
 * fragments and nested objects. It formats arguments from each object's own VariableList through
 * ArgumentsAsString and recurses into nested objects. The mutation and subscription helpers only
 * prefix a keyword.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace BelvoVio.GraphQL.Client.Query.Generic
{
   #region string builder to convert member objects into GraphQL strings

   /// <summary>
   /// Helper functions for building a GraphQL string from a GraphQuery object.
   /// </summary>
   public static class GraphQLBuilder
   {
      public static string ConstructMutation(GraphMutation item)
      {
         return "mutation " + GraphQLBuilder.ConstructStringFromQuery(item);
      }

      public static string ConstructSubscription(GraphSubscription item)
      {
         return "subscription " + GraphQLBuilder.ConstructStringFromQuery(item);
      }

      /// <summary>
      /// Several objects passed together are merged into one selection set. Output lists leaf
      /// fields, then union fragments, then nested objects; e.g. a Name string and a nested graph
      /// object Address holding City give "{ name address { city } } ".
      /// </summary>
      public static string ConstructStringFromQuery(params IGraphObject[] objects)
      {
         string output = "{ ";

         HashSet<string> Strings = new HashSet<string>();
         List<KeyValuePair<string, IGraphObject>> Objects = new List<KeyValuePair<string, IGraphObject>>();
         List<KeyValuePair<string, IGraphObject>> UnionMembers = new List<KeyValuePair<string, IGraphObject>>();

         // Keyed by C# property name; Dictionary.Add throws if two merged objects attach arguments
         // to the same name.
         Dictionary<string, HashSet<KeyValuePair<string, object>>> Variables =
            new Dictionary<string, HashSet<KeyValuePair<string, object>>>();

         foreach (IGraphObject item in objects)
         {
            foreach (PropertyInfo field in item.GetType().GetProperties())
            {
               // Bookkeeping properties and IgnoreInGraphQL ones are not fields, so computed
               // properties need that attribute.
               if (field.Name == nameof(GraphQuery.QueryName) ||
                  field.Name == nameof(GraphQuery.VariableList) ||
                  field.Name == nameof(GraphSubscription.QueryId) ||
                  field.GetCustomAttributes().OfType<IgnoreInGraphQL>().Any()
               )
               {
                  continue;
               }

               // This block does the item.AddVariables(new IdVariables { Id = x } --> field.Add(string, object) logic
               foreach (GraphVariables attribute in field.GetCustomAttributes().OfType<GraphVariables>())
               {
                  // Matches the exact runtime type, so a subclass of AttachingType is not found
                  // and the field gets no arguments.
                  GenericParams param = item.VariableList?.FirstOrDefault(s => s.GetType() == attribute.AttachingType);
                  if (param != null)
                  {
                     HashSet<KeyValuePair<string, object>> variables = new HashSet<KeyValuePair<string, object>>();

                     // Null values are dropped, so an unset int? is omitted while an unset int is
                     // sent as 0.
                     foreach (PropertyInfo param_field in param.GetType().GetProperties())
                     {
                        object value = param_field.GetValue(param);
                        if (value != null)
                           variables.Add(new KeyValuePair<string, object>(param_field.Name, value));
                     }

                     Variables.Add(field.Name, variables);
                  }
               }

               // Checked first, so UnionMember wins over the nested-object case. A null value is
               // replaced by a new instance, which needs a public parameterless constructor, so
               // its fields can still be listed.
               if (field.GetCustomAttributes().OfType<UnionMember>().Any())
               {
                  UnionMembers.Add(new KeyValuePair<string, IGraphObject>(
                     field.Name, (IGraphObject)field.GetValue(item) ?? (IGraphObject)Activator.CreateInstance(field.PropertyType)
                  ));
               }
               else if (typeof(IEnumerable<IGraphObject>).IsAssignableFrom(field.PropertyType))
               {
                  // Only the first element is used as the template. An empty or null list falls
                  // back to a new element instance, which must derive from GraphObject for the
                  // cast.
                  IEnumerable<IGraphObject> listApProp = field.GetValue(item) as IEnumerable<IGraphObject>;

                  if (listApProp != null && listApProp.Any())
                  {
                     Objects.Add(new KeyValuePair<string, IGraphObject>(
                        field.Name, listApProp.First()
                     ));
                  }
                  else
                  {
                     Objects.Add(
                        new KeyValuePair<string, IGraphObject>(field.Name,
                           (GraphObject)Activator.CreateInstance(field.PropertyType.GetGenericArguments()[0])));
                  }

               }
               else if (typeof(IGraphObject).IsAssignableFrom(field.PropertyType))
               {
                  Objects.Add(new KeyValuePair<string, IGraphObject>(
                     field.Name, (IGraphObject)field.GetValue(item) ?? (IGraphObject)Activator.CreateInstance(field.PropertyType)
                  ));
               }
               else
               {
                  // Everything else, including lists of non-graph types, is a leaf field.
                  Strings.Add(field.Name);
               }
            }
         }

         foreach (string field in Strings)
         {
            output += Uncapitalize(field) + " ";

            if (Variables.ContainsKey(field))
            {
               HashSet<KeyValuePair<string, object>> variableList = Variables[field];

               if (variableList != null)
               {
                  output += "(" + ArgumentsAsString(variableList.ToArray()) + ")";
               }
            }
         }

         IEnumerable<IGrouping<string, KeyValuePair<string, IGraphObject>>> groupedUnionMembers =
            UnionMembers.GroupBy(s => s.Key);

         foreach (IGrouping<string, KeyValuePair<string, IGraphObject>> group in groupedUnionMembers)
         {
            // The property name is used unchanged, so it must equal the type name, e.g. Individual
            // gives "... on Individual ".
            output += "... on " + group.Key + " ";

            if (Variables.ContainsKey(group.Key))
            {
               HashSet<KeyValuePair<string, object>> variableList = Variables[group.Key];

               if (variableList != null)
               {
                  output += "(" + ArgumentsAsString(variableList.ToArray()) + ")";
               }
            }

            output += ConstructStringFromQuery(group.Select(p => p.Value).ToArray());
         }

         IEnumerable<IGrouping<string, KeyValuePair<string, IGraphObject>>> groupedObjects = Objects.GroupBy(s => s.Key);
         foreach (IGrouping<string, KeyValuePair<string, IGraphObject>> group in groupedObjects)
         {
            // E.g. Matters with Offset 30 and First 10 becomes "matters (offset: 30, first: 10){
            // ... } ".
            output += Uncapitalize(group.Key) + " ";

            if (Variables.ContainsKey(group.Key))
            {
               HashSet<KeyValuePair<string, object>> variableList = Variables[group.Key];

               if (variableList != null)
               {
                  output += "(" + ArgumentsAsString(variableList.ToArray()) + ")";
               }
            }

            output += ConstructStringFromQuery(group.Select(p => p.Value).ToArray());
         }

         output += "}" + " ";

         return output;
      }


      /// <summary>
      /// Builds "name: value" pairs joined by ", "; e.g. (Id, 5) and (Filter, a"b) give id: 5,
      /// filter: "a\"b". Values left unconverted are formatted with the invariant culture, so 1.5m
      /// prints as 1.5.
      /// </summary>
      public static string ArgumentsAsString(params KeyValuePair<string, object>[] arguments)
      {
         string code = "";
         foreach (KeyValuePair<string, object> argument in arguments)
         {
            object fvalue = argument.Value;

            if (fvalue is string)
            {
               string value = fvalue as string;
               value = value.Replace("\n", " ");
               value = value.Replace("\t", " ");
               // Backslashes are doubled before quotes are escaped, so the backslash added for a
               // quote is not doubled again.
               value = value.Replace(@"\", @"\\");
               value = value.Replace(@"""", @"\""");
               fvalue = "\"" + value + "\"";
            }

            // Enums become their unquoted ToString name, as GraphQL enum literals.
            if (fvalue.GetType().GetTypeInfo().IsEnum)
            {
               fvalue = fvalue.ToString();
            }

            if (fvalue is DateTime)
            {
               fvalue = ((DateTime)fvalue).ToJson();
            }

            if (fvalue is bool)
            {
               // Lowercase, since Convert.ToString would give True or False.
               fvalue = (bool)fvalue ? "true" : "false";
            }

            // Needs a runtime type with generic arguments, such as List<T>; arrays have none and
            // are not expanded.
            if (fvalue is IList && (fvalue as IList).GetType().GetGenericArguments().Length > 0) // only list type that is not object
            {
               var fvalues = fvalue as IList;
               string val = "[";
               for (int i = 0; i < fvalues.Count; i++)
               {
                  var fi = fvalues[i];

                  string fvalueAsString = "";
                  if (fi is string)
                  {
                     var str = (fi as string).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", " ").Replace("\t", " ");

                     fvalueAsString = "\"" + str + "\"";

                     val += fvalueAsString;
                  }
                  else if (fi is DateTime)
                  {
                     fvalueAsString = ((DateTime)fi).ToJson();
                     val += fvalueAsString;
                  }
                  else if (fi is bool)
                  {
                     fvalueAsString = (bool)fi ? "true" : "false";
                     val += fvalueAsString;
                  }
                  else
                  {
                     val += fi.ToJson();
                  }


                  // Items are joined with bare commas, e.g. ["a","b"].
                  if (i != fvalues.Count - 1)
                  {
                     val += ",";
                  }
               }
               val += "]";
               fvalue = val;
            }
            // The leading space and last comma are trimmed after the loop, so no arguments gives
            // an empty string.
            code += string.Format(" {0}: {1},", Uncapitalize(argument.Key), Convert.ToString(fvalue, CultureInfo.InvariantCulture));
         }

         return code.TrimStart().TrimEnd(',');
      }

      public static string Uncapitalize(string value)
      {
         // Lowercases the first character only, so "PEChargeRates" becomes "pEChargeRates"; an
         // empty string throws.
         return char.ToLowerInvariant(value[0]) + value.Substring(1);
      }
   }

   #endregion String builder to convert member objects into GraphQL strings
}
