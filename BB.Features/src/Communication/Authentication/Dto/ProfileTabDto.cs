/*
 * Holds an album id.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ProfileTabDto
    {
        public int album_id;
    }
}
