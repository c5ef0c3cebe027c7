/*
 * Applies property changes to any object by reflection. ApplyChanges keeps only changes of type
 * Updated and passes each one to SetProperty in the given order, so a later change to the same
 * property wins. SetProperty looks the property up by name and quietly ignores names it cannot
 * find.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Client
{
    public static class EntityChanges
    {
        public static void ApplyChanges(this object target, IEnumerable<EntityChange> changes)
        {
            var fieldUpdates = changes.Where(s => s.ChangeType == EntityChangeType.Updated);
            foreach (var entityChange in fieldUpdates)
                target.SetProperty(entityChange.Property, entityChange.Value);
        }

        public static void SetProperty(this object typeToSet, string propertyName, object value)
        {
            // Any exception from lookup, conversion or assignment reaches the caller unchanged,
            // and changes applied before it stay applied.
            try
            {
                PropertyInfo rvModelField = typeToSet.GetPropertyDef(propertyName);
                if (rvModelField == null)
                    return;

                if (value == null)
                {
                    rvModelField.SetValue(typeToSet, null);
                    return;
                }

                // A value whose runtime type already matches is assigned directly, with no
                // conversion.
                if (rvModelField.PropertyType != value.GetType())
                {
                    Type propertyType = rvModelField.PropertyType;
                    // Convert.ChangeType cannot target Nullable<T>, so the underlying type is used
                    // instead; a long 5 bound for an int? property becomes int 5, which SetValue
                    // then stores in the nullable property.
                    if (propertyType.GetTypeInfo().IsGenericType &&
                       propertyType
                          .GetGenericTypeDefinition()
                          .Equals(typeof(Nullable<>)))
                    {
                        propertyType = Nullable.GetUnderlyingType(propertyType);
                    }

                    // Conversion follows the current culture, so the string "1,5" becomes 1.5 for
                    // a double only where the comma is the decimal separator; values that cannot
                    // be converted throw.
                    value = Convert.ChangeType(value, propertyType, System.Globalization.CultureInfo.CurrentCulture);
                }

                rvModelField.SetValue(typeToSet, value);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
