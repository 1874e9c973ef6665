/*
 * Reply to UserProfileApi.GetProfileConfigAsync, inheriting the gateway error fields of
 * GatewayZuulErrorResponse. Each allowed-value config arrives as a string array, and
 * modificationLeftovers counts how many more changes remain for the custom name and the custom
 * birthday.
 */
using BB.Features.Zuul;

namespace BB.Features.Communication.User.Model
{
    public class GetUserProfileConfigResponse : GatewayZuulErrorResponse
    {
        public FieldsValuesDto fieldsValues;
        public FieldModificationCountLeft modificationLeftovers;

        public class FieldsValuesDto
        {
            public string[] defaultAvatars;
            public string[] gender;
            public string[] countryConfig;
            public string[] emailRegexPatternConfig;
            public string[] customNameConfig;
            public string[] customBirthdayConfig;
        }

        public class FieldModificationCountLeft
        {
            public int customName;
            public int customBirthday;
        }
    }
}
