/*
 * Content of a local notification: title, text, badge count and extra key-value pairs exposed
 * read-only.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BB.Environment
{
    public class LocalNotificationMessage
    {
        public readonly string Title;
        public readonly string Message;
        public readonly int BadgeCount;
        public readonly ReadOnlyDictionary<string, string> Extra;
        
        /// <summary>
        /// A shared, empty read-only dictionary used whenever no extras are given, so Extra is
        /// never null.
        /// </summary>
        private static readonly ReadOnlyDictionary<string, string> EmptyExtra = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>(0));

        public LocalNotificationMessage(string title, string message, int badgeCount, Dictionary<string, string> extra)
        {
            Title = title;
            Message = message;
            BadgeCount = badgeCount;
            // ReadOnlyDictionary wraps the caller's dictionary rather than copying it, so later
            // changes the caller makes to it are visible through Extra.
            Extra = extra != null ? new ReadOnlyDictionary<string, string>(extra) : EmptyExtra;
        }

        public override string ToString()
        {
            // Includes only the title and message, not the badge count or extras.
            return "Title=" + Title + " Message=" + Message;
        }
        
    }
}
