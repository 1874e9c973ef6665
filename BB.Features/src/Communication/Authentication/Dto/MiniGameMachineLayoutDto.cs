/*
 * Layout wrapper that holds a single machine.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MiniGameMachineLayoutDto
    {
        public MiniGameMachineDto machine;
    }
}
