/*
 * Flattens an object's public instance properties into lower-cased names mapped to lower-cased
 * string values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace rennozo.Models.Helpers
{
    public static class FilterConverter
    {
        
        public static Dictionary<string, string> ToDictionary<T>(T filter)
        {
            // Null values become empty strings; two names that differ only by case make
            // ToDictionary throw.
            return filter.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .ToDictionary(prop => prop.Name.ToLower(), 
                    prop => (prop.GetValue(filter, null) != null ? prop.GetValue(filter, null).ToString().ToLower() : ""));
        }

    }
}
