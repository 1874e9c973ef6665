/*
 * Shows the jackpot win popup. WithParams fills in the won amount and switches state groups for
 * the share layout, the currency and the jackpot that was won. Closing through the end button
 * reports whether the player left the share box checked.
 */
using BB.Assets;
using BB.Features.Assets.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Controllers;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Views
{
	[SlotResource(SlotPackages.Popups, "new_jackpot_win.object")]
	public class JackpotsV2RewardPopup : Popup<ProgressiveJackpotRewardPopupResultType>, IJackpotsV2RewardPopup
	{
		private readonly CheckBoxNode? _shareCheckBox;

		public JackpotsV2RewardPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, ICommonSounds commonSounds)
			: base(rootNode, contentManager)
		{
			// Back-button handling is switched off, so the popup is closed through btn_end, which
			// routes to Close.
			IgnoreBackButton();
			Content.FindById<ButtonNode>("btn_end").Clicked += Close;

			// The share checkbox is optional in the layout; when it exists, its clicks play the
			// common checkbox sound.
			_shareCheckBox = rootNode.FindById<CheckBoxNode?>("cb_share");
			if(_shareCheckBox != null)
				_shareCheckBox.Clicked += commonSounds.PlayCheckBoxSound;
		}

		public void WithParams(long winAmount, bool share, int winIndex, int winCurrencyId)
		{
			Content.ChangeText(winAmount.ToCommaSeparatedString(), "tf_awards");
			Content.FindById<Monosyne.Scene.Components.IControlComponentHolder>("content").ToState(share? "win_share" : "win_no_share");

			// The currency and award containers are optional, and their state names are built from
			// the ids: currency id 3 gives reward_3, and win index 1 gives jackpot_1.
			var currencyCont = Content.FindById<Monosyne.Scene.Components.IControlComponentHolder>("currency_cont");
			if(currencyCont != null)
				currencyCont.ToState($"reward_{winCurrencyId}");

			var awardCont = Content.FindById<Monosyne.Scene.Components.IControlComponentHolder>("award_cont");
			if(awardCont != null)
				awardCont.ToState($"jackpot_{winIndex}");
		}

		private void Close()
		{
			// The result is SHARE only when the share box reports checked, and DEFAULT otherwise.
			DoClose(_shareCheckBox.IsChecked()? ProgressiveJackpotRewardPopupResultType.SHARE : ProgressiveJackpotRewardPopupResultType.DEFAULT);
		}
	}
}
