/*
 * Single enable flag.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ZeroCooldownDto
    {
        public bool isEnabled;
    }
}
