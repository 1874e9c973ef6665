/*
 * Supplies asset paths for the explanation popup, the video asset, the info page and the tooltip.
 */
namespace BB.Bingo.RoomModules.ExplanationVideo.Common
{
    internal interface IExplanationVideoPathResolver
    {
        string ResolveExplanationPopupViewPath();
        string ResolveVideoAssetPath();
        string ResolveInfoPageViewPath();
        string ResolveTooltipViewPath();
    }
}
