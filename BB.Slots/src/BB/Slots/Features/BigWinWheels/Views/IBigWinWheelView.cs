/*
 * Contract for a single big win wheel view. It exposes the sectors, dim effect, bet-more label and
 * ticker nodes, and looks up a sector or its glow by integer index. It also toggles the green glow
 * per sector, the bet-more label and dimming, and picks a color scheme by index.
 */
using BB.Assets;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Views;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.BigWinWheels.Views
{
    public interface IBigWinWheelView : ISlotCityView, IContentView
    {
        AbstractNode Sectors { get; }
        ControlNode DarkEffect { get; }
        ControlNode BetMoreLabel { get; }
        AbstractNode Ticker { get; }

        ContainerNode GetSector(int index);
        ControlNode GetSectorGlow(int index);

        void ToggleGreenGlow(int sectorIndex, bool isEnabled);
        void ToggleBetMore(bool isEnabled);
        void ToggleDim(bool isEnabled);
        void SetColorScheme(int index);
    }
}
