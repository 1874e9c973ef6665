/*
 * Single active flag for a module.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ModuleOptionsDto
    {
        public bool isActive;
    }
}
