/*
 * Declares a public gift tooltip, also a content view, that is filled from an int number of tier
 * points.
 */
using BB.Features.Chef.Popup.Main.Menu.Main.Item;
using BB.Assets;
using BB.UI.Controls;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    public interface IChefTiersMapMidTierGiftTooltip : ITooltip, IContentView, IDisposableOwner
    {
        void SetData(int tierPoints);
    }
}
