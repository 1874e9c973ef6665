/*
 * Counts the whole minutes inside a time window that a driver spent in any of the requested
 * activity types, working from a list of timestamped activity changes. Each item's activity is
 * taken to last until the next item's time, and the last one lasts until the window end; the code
 * treats list order as time order.
 */
#region Using Directives

using lornerex.NorvaBex.API.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace lornerex.NorvaBex.Extensions
{
	public static class DriverActivitiesExtensions
	{
		public static int SumActivities(this List<DriverActivityItem> activities, DriverActivityType[] types, DateTime timeBegin, DateTime timeEnd, DriverActivityType defaultActivity = DriverActivityType.Unsupported)
		{
			if (activities == null)
			{
				throw new ArgumentNullException(nameof(activities));
			}

			if (types == null || types.Length == 0)
			{
				return 0;
			}

			if (timeBegin >= timeEnd)
			{
				throw new ArgumentException("The begin time must be earlier than the end time.");
			}

			SmallTime stBegin = new SmallTime(timeBegin);
			SmallTime stEnd = new SmallTime(timeEnd);

			HashSet<DriverActivityType> activitySet = new HashSet<DriverActivityType>(types);
			// The activity already running when the window opens is that of the last item before
			// it, or defaultActivity if there is none.
			DriverActivityType currentActivity = activities.Where(a => a.Time < stBegin).LastOrDefault()?.Activity.Type ?? defaultActivity;

			List<DriverActivityItem> relevantActivities = activities
				.Where(a => a.Time >= stBegin && a.Time < stEnd)
				.ToList();

			int totalMinutes = 0;

			// With no changes inside the window, the carried-over activity covers the whole
			// window; for example, 08:00 to 10:00 gives 120 if it matches.
			if (relevantActivities.Count == 0)
			{
				if (activitySet.Contains(currentActivity))
				{
					return (int)(timeEnd - timeBegin).TotalMinutes;
				}
				return 0;
			}

			DriverActivityItem first = relevantActivities[0];
			// The gap before the first change in the window belongs to the carried-over activity.
			if (first.Time > stBegin)
			{
				int duration = (int)((first.Time.ToDateTime() - timeBegin).TotalMinutes);
				if (activitySet.Contains(currentActivity) && duration > 0)
				{
					totalMinutes += duration;
				}
			}

			for (int i = 0; i < relevantActivities.Count; i++)
			{
				DriverActivityItem item = relevantActivities[i];
				DateTime itemStart = item.Time.ToDateTime();
				DriverActivityType itemType = item.Activity.Type;

				if (activitySet.Contains(itemType))
				{
					DateTime itemEnd;
					if (i < relevantActivities.Count - 1)
					{
						itemEnd = relevantActivities[i + 1].Time.ToDateTime();
					}
					else
					{
						itemEnd = timeEnd;
					}

					DateTime actualStart = itemStart < timeBegin ? timeBegin : itemStart;
					DateTime actualEnd = itemEnd > timeEnd ? timeEnd : itemEnd;

					if (actualStart < actualEnd)
					{
						// The cast truncates each interval on its own, so a 90-second interval
						// adds 1 minute.
						int duration = (int)((actualEnd - actualStart).TotalMinutes);
						totalMinutes += duration;
					}
				}
			}

			return totalMinutes;
		}
	}
}
