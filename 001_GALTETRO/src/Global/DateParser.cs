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
			// The bool result is ignored, so on a parse failure the value formatted is
			// DateTime.MinValue, not the DateTime.Now set above.
			DateTime.TryParseExact(dateTimeString, fromFormat, CultureInfo.InvariantCulture,DateTimeStyles.None, out dateValue);
			return dateValue.ToString(toFormat);
		}

		public static string FormatTimespanString(string timespan, string fromFormat, string toFormat)
		{
			DateTime dateValue = DateTime.Now;
			// This has the same parse-then-format path; a failed parse likewise formats
			// DateTime.MinValue.
			DateTime.TryParseExact(timespan, fromFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateValue);
			return dateValue.ToString(toFormat);
		}
	}
}
