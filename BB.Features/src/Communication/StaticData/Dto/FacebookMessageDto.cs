/*
 * Holds a keyed message template with header, body and footer link text.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class FacebookMessageDto
    {
        public int fb_message_id;
        public string fb_message_key;
        public string header;
        public string body;
        public string footerlink;
    }
}
