/*
 * Shows the pop-up announcing a jackpot win: the winner's shortened name, the mode's badge and the
 * comma-formatted amount. SetupView fills the nodes, then ShowAsync and HideAsync move the
 * notification state holder to show or hide, each passing the caller's cancellation token. The
 * avatar placeholder is exposed as a property for other code to use.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.MonosyneExt;
using BB.UI;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views
{
    internal class BigWinJackpotNotificationView : UiControl, IBigWinJackpotNotificationView
    {
        private readonly IControlComponentHolder _jackpotNotificationStates;
        private readonly IControlComponentHolder _jackpotType;
        private readonly AbstractTextRendererNode _rewardTxt;
        private readonly AbstractTextRendererNode _userName;
        
        public BigWinJackpotNotificationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _jackpotNotificationStates = _rootNode.FindById<IControlComponentHolder>("jackpot_notification");
            _jackpotType = _rootNode.FindById<IControlComponentHolder>("jackpot_type");
            _rewardTxt = _rootNode.FindById<AbstractTextRendererNode>("reward_txt");
            _userName = _rootNode.FindById<AbstractTextRendererNode>("user_name");
            AvatarPlaceholder = _rootNode.FindById<ContainerNode>("avatar_ph");
        }

        /// <summary>
        /// Container found by id at construction. This view itself adds nothing to it.
        /// </summary>
        public ContainerNode AvatarPlaceholder { get; }
        
        public void SetupView(BigWinJackpotNotificationViewModel viewModel)
        {
            // A missing username is shown as empty text instead of reaching the shortening call as
            // null. The name is then cut to UsernameLengthLimit.
            var username = viewModel.Username ?? string.Empty;
            _userName.SetShortenedText(username, viewModel.UsernameLengthLimit);
            _jackpotType.ToState($"mode_{viewModel.ModeId}");
            _rewardTxt.SetText(viewModel.Amount.ToCommaSeparatedString());
        }

        public Task ShowAsync(CancellationToken token)
        {
            return _jackpotNotificationStates.ToStateAsync("show", token);
        }

        public Task HideAsync(CancellationToken token)
        {
            return _jackpotNotificationStates.ToStateAsync("hide", token);
        }
    }
}
