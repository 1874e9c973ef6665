/*
 * A status view filled in piece by piece: a tier icon view placed inside it, plus separate status
 * and indicator strings.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.BlitzyFortune.Modules.PrsStatus.Views
{
    internal interface IPrsStatusView : IContentView
    {
        void SetTierIcon(IContentView iconView);

        void SetStatusText(string statusText);

        void SetIndicatorText(string indicatorText);
    }
}
