/*
 * Defines a local notification with an id, time value, title, message, badge count and a
 * string-to-string map of extra data. The repository keys these by id.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class LocalMobileNotificationDto
    {
        public int id;
        public int time;
        public string title;
        public string message;
        public int badge;
        public Dictionary<string, string> extra;
    }
}
