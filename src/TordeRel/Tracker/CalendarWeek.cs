using System;
using System.Globalization;

namespace TordeRel.Tracker
{
	/// <summary>
	/// The ISO calendar week of today, such as "2026-W50".
	/// </summary>
	public static class CalendarWeek
	{
		public static string GetCalendarWeekString()
		{
			DateTime today = DateTime.Today;
			return ISOWeek.GetYear(today) + "-W" + ISOWeek.GetWeekOfYear(today).ToString("00");
		}
	}
}
