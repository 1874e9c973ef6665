/*
 * Marks a view class with the screen name under which the tracking factory registers it.
 */
using System;

namespace BB.ScreenTracking
{
	public class ScreenTrackingAttribute : Attribute
	{
        public readonly string ScreenName;

		public ScreenTrackingAttribute(string screenName)
		{
			ScreenName = screenName;
		}
	}
}
