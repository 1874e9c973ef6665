/*
 * Names a machine view and carries its spin settings.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MiniGameViewDto
    {
        public string name;
        public MiniGameViewSettingsDto settings;
    }
}
