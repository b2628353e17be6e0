using System;
using System.Globalization;

namespace TELBELIA.Report.PrintService.Bread
{
	public static class DTime
	{
		/// <summary>The date as month, day and year: "12/13/2026" for the separator "/".</summary>
		public static string ToMMddyyyy(DateTime date, string separator)
		{
			return String.Format("{0:MM}{1}{0:dd}{1}{0:yyyy}", date, separator);
		}

		/// <summary>A time of day on the 12-hour clock, such as "9:30 AM".</summary>
		public static string ToPM_AM_Time(TimeSpan timeOfDay)
		{
			return new DateTime(timeOfDay.Ticks).ToString("h:mm tt", CultureInfo.InvariantCulture);
		}
	}
}
