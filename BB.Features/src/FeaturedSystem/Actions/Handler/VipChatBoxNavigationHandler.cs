/*
 * Opens the VIP chat from a deeplink only while the VIP chat settings are enabled. It returns a
 * result that interrupts the parent popup and runs the open command with the given view context
 * and cancellation token. When the settings are disabled, it logs a warning and returns the close
 * result without opening anything.
 */
using BB.Controllers;
using BB.Features.VipChat.Commands;
using BB.Features.VipChat.Settings;
using System.Threading;
using XLog;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	internal class VipChatBoxNavigationHandler : IVipChatBoxNavigationHandler
	{

		private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(VipChatBoxNavigationHandler));

		private readonly IOpenVipChatCommand _openVipChatCommand;
		private readonly IVipChatSettings _vipChatSettings;

		public VipChatBoxNavigationHandler(IOpenVipChatCommand openVipChatCommand, IVipChatSettings vipChatSettings)
		{
			_openVipChatCommand = openVipChatCommand;
			_vipChatSettings = vipChatSettings;
		}

		public LinkActionHandlingResult Navigate(IViewContext viewContext, CancellationToken token)
		{
			if (_vipChatSettings.IsEnabled)
			{
				return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
					() => _openVipChatCommand.ExecuteAsync(viewContext, token));
			}

			Log.Warn("Trying to open vip chat using deeplink when vip chat configuration is not enabled.");
			return LinkActionHandlingResult.CloseResult;
		}
	}
}
