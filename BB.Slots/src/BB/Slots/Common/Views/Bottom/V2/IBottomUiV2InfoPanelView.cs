/*
 * Info panel view for the second bottom layout. It exposes a panel control holder and a win meter
 * container, and has setters for a description text, big win eligibility and reward visibility.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views.Bottom.V2
{
    public interface IBottomUiV2InfoPanelView : ISlotCityView
    {
        IControlComponentHolder PanelControl { get; }
        ContainerNode WinMeter { get; }

        void SetDescription(string text);
        void SetBigWinEligibility(bool isEligible);
        void SetRewardVisibility(bool isVisible);
    }
}
