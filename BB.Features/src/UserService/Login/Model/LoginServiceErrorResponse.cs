/*
 * Base for login-service replies that carry a numeric result code, where 0 means success.
 */
using BB.Utils;
using Newtonsoft.Json;
using XLog;

namespace BB.Features.UserService.Login.Model
{
    public class LoginServiceErrorResponse
    {
        public long code;
    }
 }
