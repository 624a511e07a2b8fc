/*
 * Builds query-string text from a dictionary and deserializes JSON objects into string-keyed
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GALTETRO.Global
{
	public class Map
	{
		public static string ToQueryString(Dictionary<string, object> dictionary)
		{
			if (dictionary.Count == 0)
			{
				return string.Empty;
			}
			// The output always begins with "&" and puts no "&" after the final pair. For example,
			// {a:1, b:2} gives "&a=1&b=2". Keys and values are inserted as they are, without URL
			// encoding.
			string str = "&";
			int n = 0;
			bool lastkey = false;
			foreach (var key in dictionary.Keys)
			{
				if (n == dictionary.Count - 1)
				{
					lastkey = true;
				}
				if (lastkey)
				{
					str += string.Format("{0}={1}", key, dictionary[key]);
				}
				else
				{
					str += string.Format("{0}={1}&", key, dictionary[key]);
				}

				n++;
			}
			return str;
		}

		public static Dictionary<string, object> StringToDictionary(string JsonString)
		{
			try
			{
				// A nested JSON object arrives as a Newtonsoft JObject value, not as another
				// dictionary.
				var dictionary = (Dictionary<string, object>)JsonConvert.DeserializeObject(JsonString, typeof(Dictionary<string, object>));
				return dictionary;
			}
			catch (Exception ex)
			{
				throw ex;
			}            			   
		}
	}
}
