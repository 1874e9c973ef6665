/*
 * Declares one shared descriptor per localization endpoint, binding a request type to its response
 * type and a route under api/loc. The localization client calls CallAsync on these with a new
 * shared HTTP client for the server address and its header set.
 */
using System;

namespace lornerex.App.Server.Localization.API
{
    public static class Controller
    {
        public static Web.bbHttpMethod<LocInfo_Request, LocInfo_Response> Info = new Web.bbHttpMethod<LocInfo_Request, LocInfo_Response>("api/loc/info");
        public static Web.bbHttpMethod<LocPack_Request, LocPack_Response> Pack = new Web.bbHttpMethod<LocPack_Request, LocPack_Response>("api/loc/pack");
        /// <summary>
        /// Index, KeysUpdate and KeysComplete are called with the developer password header as well
        /// as the app key; Info and Pack carry only the app key.
        /// </summary>
        public static Web.bbHttpMethod<LocIndex_Request, LocIndex_Response> Index = new Web.bbHttpMethod<LocIndex_Request, LocIndex_Response>("api/loc/index");
        public static Web.bbHttpMethod<LocKeysUpdate_Request, LocKeysUpdate_Response> KeysUpdate = new Web.bbHttpMethod<LocKeysUpdate_Request, LocKeysUpdate_Response>("api/loc/keysupdate");
        public static Web.bbHttpMethod<LocKeysComplete_Request, LocKeysComplete_Response> KeysComplete = new Web.bbHttpMethod<LocKeysComplete_Request, LocKeysComplete_Response>("api/loc/keyscomplete");
    }
}
