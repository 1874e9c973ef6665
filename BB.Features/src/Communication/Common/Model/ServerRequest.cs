
/*
 * Outer request fields; @params is prefixed because params is a C# keyword.
 */
namespace BB.Features.Communication.Common.Model
{
    public class ServerRequest
    {
        public string authkey;
        public string @params;
        public string sig;
        public int clientVersion;
        public int isNewClient;
        public string ruid;
    }
}
