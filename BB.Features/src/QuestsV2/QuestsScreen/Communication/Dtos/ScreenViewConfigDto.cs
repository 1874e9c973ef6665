/*
 * Server view config; panelSkin names the last folder of the screen popup bundle path.
 */
namespace BB.Features.QuestsV2.QuestsScreen.Communication.Dtos
{
    internal class ScreenViewConfigDto
    {
        public string panelSkin;
    }
}
