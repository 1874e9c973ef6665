/*
 * Nullable inventory value; null when absent.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PreferencesDto
    {
        public int? inventory;
    }
}
