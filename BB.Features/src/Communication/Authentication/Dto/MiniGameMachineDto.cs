/*
 * A machine entry holding only its asset set.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MiniGameMachineDto
    {
        public MiniGameAssetsDto assets;
    }
}
