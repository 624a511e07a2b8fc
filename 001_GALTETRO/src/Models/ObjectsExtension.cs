/*
 * Small helpers the screens call on any value: emptiness and equality tests, conversions to text
 * and numbers, and a deep copy made through JSON.
 */
global using GALTETRO.Global.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace GALTETRO.Global.Helpers
{
    public static class ObjectsExtension
    {
        /// <summary>
        /// True for null and for a value whose text is empty.
        /// </summary>
        public static bool IsNullOrEmpty(this object value)
        {
            return value == null || string.IsNullOrEmpty(value.ToString());
        }

        public static bool IsNotNull(this object value)
        {
            return value != null;
        }

        /// <summary>
        /// Compares the value's text with the given text, ignoring case.
        /// </summary>
        public static bool IsEquals(this object value, string text)
        {
            return value != null && string.Equals(value.ToString(), text, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The value's text, or the empty string for null.
        /// </summary>
        public static string IsStringEmpty(this object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        public static decimal ToDecimal(this object value)
        {
            return value.IsNullOrEmpty() ? 0 : Convert.ToDecimal(value);
        }

        public static int ToInt32(this object value)
        {
            return value.IsNullOrEmpty() ? 0 : Convert.ToInt32(value);
        }

        public static bool HasData<T>(this IEnumerable<T> list)
        {
            return list != null && list.Any();
        }
    }

    public static class ObjectCopier
    {
        /// <summary>
        /// A deep copy of the object, made by writing it to JSON and reading it back.
        /// </summary>
        public static T Clone<T>(T source)
        {
            if (source == null)
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        }
    }
}
