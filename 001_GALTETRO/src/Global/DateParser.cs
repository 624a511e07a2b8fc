/*
 * Reformats date or time text by parsing it with an exact invariant-culture pattern and printing
 * it with another pattern.
 */
using System;using System.Globalization;
namespace GALTETRO.Global
{
	public class DateParser
	{
		public static string FormatDateTimeString(string dateTimeString, string fromFormat, string toFormat)
		{
			DateTime dateValue = DateTime.Now;
			// Text that does not match fromFormat throws a FormatException.
			dateValue = DateTime.ParseExact(dateTimeString, fromFormat, CultureInfo.InvariantCulture,DateTimeStyles.None);
			return dateValue.ToString(toFormat);
		}

		public static string FormatTimespanString(string timespan, string fromFormat, string toFormat)
		{
			DateTime dateValue = DateTime.Now;
			// This has the same parse-then-format path; a failed parse likewise throws.
			dateValue = DateTime.ParseExact(timespan, fromFormat, CultureInfo.InvariantCulture, DateTimeStyles.None);
			return dateValue.ToString(toFormat);
		}
	}
}
