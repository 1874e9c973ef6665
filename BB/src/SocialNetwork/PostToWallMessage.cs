/*
 * Mutable set of string fields for a wall post. Every field is null until assigned.
 */
using System;

namespace BB.SocialNetwork
{
    public class PostToWallMessage
    {
        public string UserId;
        public string Title;
        public string PictureUrl;
        public string LinkUrl;
        public string Caption;
        public string Description;
        public string Action;
    }
}
