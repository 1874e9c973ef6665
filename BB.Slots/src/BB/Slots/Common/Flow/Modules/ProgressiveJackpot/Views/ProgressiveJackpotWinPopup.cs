/*
 * Popup loaded from the jackpot win resource. It shows the awarded amount and returns Share or
 * Cancel, depending on the share checkbox, when the end button is pressed. The back button is
 * ignored, so the end button is its way to produce a result.
 */
using BB.Assets;
using BB.Features.Assets.Common;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

namespace BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views
{
    [SlotResource(SlotPackages.Popups, "jackpot_win.object")]
    public class ProgressiveJackpotWinPopup : Popup<ProgressiveJackpotWinPopupResultType>, IProgressiveJackpotWinPopup
    {
        private readonly CheckBoxNode _shareCheckBox;

        public ProgressiveJackpotWinPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, ICommonSounds commonSounds) : base(rootNode, contentManager)
        {
            IgnoreBackButton();

            Content.FindById<ButtonNode>("btn_end").Clicked += Close;

            _shareCheckBox = rootNode.FindById<CheckBoxNode>("cb_share");

            if (_shareCheckBox != null)
            {
                // The sound hookup is skipped when the layout has no share checkbox.
                _shareCheckBox.Clicked += commonSounds.PlayCheckBoxSound;
            }
        }

        /// <summary>
        /// share selects between the "win_share" and "win_no_share" layouts, and the amount goes
        /// into the "tf_awards" text.
        /// </summary>
        public void WithParams(long amount, bool share)
        {
            Content.ChangeText(amount.ToCommaSeparatedString(), "tf_awards");
            (Content as ControlNode).ToState(share ? "win_share" : "win_no_share");
        }

        /// <summary>
        /// The result is Share only when the checkbox is checked at close time. Otherwise it is
        /// Cancel.
        /// </summary>
        private void Close()
        {
            DoClose(_shareCheckBox.IsChecked() ? ProgressiveJackpotWinPopupResultType.Share : ProgressiveJackpotWinPopupResultType.Cancel);
        }
    }
}
