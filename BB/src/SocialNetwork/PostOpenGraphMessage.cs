/*
 * Mutable set of fields for an Open Graph post: action, type, callback, title, description and
 * named parameters. Parameters stays null until assigned.
 */
using System;

using System.Collections.Generic;
using Facebook.Common.Model;


namespace BB.SocialNetwork
{
    public class PostOpenGraphMessage
    {
        public string Action;
        public string Type;
        public string Callback;
        public string Title;
        public string Description;
        public Dictionary<string, object> Parameters;
	}
}
