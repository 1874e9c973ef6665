/*
 * Body of the profile save sent by UserProfileApi.SetProfileDataAsync, holding the changed fields
 * as a read-only name-to-value map plus a source string. Both fields are readonly and set only in
 * the constructor, so they cannot be reassigned after creation.
 */
using BB.Features.Zuul;
using System.Collections.Generic;
using BB.Features.Communication.User.Dto;
using Monosyne.Net.Http;
using Monosyne.Serialization.Serializers.Json;
using Monosyne.Threads.Extensions;
using Monosyne.Charsets;
using XLog;

namespace BB.Features.Communication.User.Model
{
    public class SetUserProfileRequest
    {
        public readonly IReadOnlyDictionary<string, object> entity;
        public readonly string source;
    
        public SetUserProfileRequest(
            IReadOnlyDictionary<string, object> entity,
            string source)
        {
            this.entity = entity;
            this.source = source;
        }
    }
}
