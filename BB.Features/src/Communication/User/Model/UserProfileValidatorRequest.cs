/*
 * Body for UserProfileApi.ValidateProfileAsync, holding the profile fields to check as a read-only
 * name-to-value map.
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
    public class UserProfileValidatorRequest
    {
        public IReadOnlyDictionary<string, object> data;
    }
}
