/*
 * Top UI nodes for the first layout, on top of the shared top view. It adds regular and bonus
 * color nodes for the top and collection panels, a total win meter with its text and progress bar,
 * a coin animation and a piggy bank bar with reward text.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views.Top.V1
{
    public interface ITopUiV1View : ITopUiView
    {
        /// <summary>
        /// Regular and bonus pairs match the TopPanel and CollectionPanel regular and bonus ids in
        /// ColorDataConventionIds by name.
        /// </summary>
        ColorCorrectionNode TopPanelRegularColor { get; }
        ColorCorrectionNode TopPanelBonusColor { get; }
        ControlNode TotalWinMeter { get; }
        BitmapTextNode TotalWinText { get; }
        ProgressBarNode TotalWinProgress { get; }
        ColorCorrectionNode CollectionPanelRegularColor { get; }
        ColorCorrectionNode CollectionPanelBonusColor { get; }
        ControlNode CoinAnimation { get; }
        ControlNode PiggyBankBar { get; }
        BitmapTextNode PiggyBankRewardText { get; }
    }
}
