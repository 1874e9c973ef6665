/*
 * Popup shown on a progressive jackpot win. It displays the amount, switches to the share or
 * no-share layout, and closes with a result that tells whether the share box was ticked.
 */
using BB.Assets;
using BB.Features.Assets.Common;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Composites;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Views
{
    [SlotResource(SlotPackages.Popups, "jackpot_win.object")]
    public class ProgressiveJackpotRewardPopup : Popup<ProgressiveJackpotRewardPopupResultType>, IProgressiveJackpotRewardPopup
    {
        private readonly CheckBoxNode _shareCheckBox;
        public ProgressiveJackpotRewardPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, ICommonSounds commonSounds)
            :base(rootNode, contentManager)
        {
            // The back button is ignored, so it does not close this popup.
            IgnoreBackButton();
            Content.FindById<ButtonNode>("btn_end").Clicked += Close;

            _shareCheckBox = rootNode.FindById<CheckBoxNode>("cb_share");
            // The share check box is optional; the check box sound is only hooked up when it is
            // present.
            if (_shareCheckBox != null)
            {
                _shareCheckBox.Clicked += commonSounds.PlayCheckBoxSound;
            }
        }

        public void WithParams(long amount, bool share)
        {
            Content.ChangeText(amount.ToCommaSeparatedString(), "tf_awards");
            Content.FindById<IControlComponentHolder>("content").ToState(share ? "win_share" : "win_no_share");
        }
        
        private void Close()
        {
            // The result depends on the check box state at the moment the end button is clicked.
            DoClose(_shareCheckBox.IsChecked() ? ProgressiveJackpotRewardPopupResultType.CloseWithShare : ProgressiveJackpotRewardPopupResultType.CloseWithoutShare);
        }
    }
}
