/*
 * Renders the "more friends" row of the friends-center table: invite buttons, a reward block and a
 * copy-link animation. The constructor wires both buttons to whatever model is currently bound,
 * and SetData picks the button layout state. SetInviteRewardInfo and AnimateCopyLink update their
 * parts independently of SetData. Clicks go back through the model's RaiseInviteClicked and
 * RaiseOtherClicked, and the second passes this view so a handler can call AnimateCopyLink on it.
 */
using System.Collections.Generic;

using BB.Assets;
using BB.Features.Bsn.Shared.Models;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;

using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Bsn.Shared.Views
{
    public class FriendsCenterMoreFriendsTemplateView : UiControl, IFriendsCenterMoreFriendsTemplateView
    {
        private readonly IReadOnlyList<AbstractNode> _views;

        private readonly IControlComponentHolder _invitesStateHolder;

        private readonly IControlComponentHolder _description;

        private readonly IControlComponentHolder _inviteTitle;

        private readonly AbstractTextRendererNode _creditsAmount;

        private readonly AbstractTextRendererNode _maxFriends;

        private readonly AbstractTextRendererNode _applicableLevel;

        private readonly IBsnCopyInviteLinkAnimationComponent _copyLinkComponent;

        /// <summary>
        /// Replaced on each SetData, so clicks reach whichever model was bound last. SetData must
        /// run before either button is clicked, since both click handlers read this field.
        /// </summary>
        private FriendsCenterMoreFriendsDataModel _model;

        public FriendsCenterMoreFriendsTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Every lookup below uses FindByIdAndVerify, so the row's asset must contain each of
            // these ids.
            _rootNode.ExtractLayersForScrollItem(out _views);

            var inviteBtn = _rootNode.FindByIdAndVerify<AbstractButtonNode>("invite_btn");
            inviteBtn.Clicked += () => _model.RaiseInviteClicked();

            var otherBtn = _rootNode.FindByIdAndVerify<AbstractButtonNode>("other_btn");
            otherBtn.Clicked += () => _model.RaiseOtherClicked(this);

            _invitesStateHolder = _rootNode.FindByIdAndVerify<IControlComponentHolder>("state_invite");
            _inviteTitle = _rootNode.FindByIdAndVerify<IControlComponentHolder>("invite_title");
            _description = _rootNode.FindByIdAndVerify<IControlComponentHolder>("credits_desc");
            _creditsAmount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("earn_credits_lbl");
            _maxFriends = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("credits_friends_amount");
            _applicableLevel = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("credits_lvl_amount");
            // Looks up the "invite_friend_copy_states" node under the same root.
            _copyLinkComponent = new BsnCopyInviteLinkAnimationComponent(rootNode);
        }

        public void SetData(FriendsCenterMoreFriendsDataModel model, int tag = 0)
        {
            _model = model;

            // All maps to "both". Other maps to "other_with_title" when HasCopyAnimation is set,
            // and to "other" otherwise. The third known value has its own state, and any other
            // value throws InvalidOperationException.
            switch (_model.InviteVisibility)
            {
                case InviteFriendsButtonsVisibility.All:
                    _invitesStateHolder.ToState("both");
                    break;
                case InviteFriendsButtonsVisibility.Other:
                    var state = model.HasCopyAnimation ? "other_with_title" : "other";
                    _invitesStateHolder.ToState(state);
                    break;
                case InviteFriendsButtonsVisibility.Facebook:
                    _invitesStateHolder.ToState("facebook");
                    break;
                default:
                    throw new System.InvalidOperationException(
                        $"Invalid buttons visibility type [{_model.InviteVisibility}]");
            }
        }

        public void AnimateCopyLink()
        {
            _copyLinkComponent.Animate();
        }

        public void SetInviteRewardInfo(InviteRewardInfo inviteReward)
        {
            // Switches the title and description into their filled states and writes three
            // numbers. The credits amount goes through ToCommaSeparatedString, and the friend
            // count and level use plain ToString.
            _inviteTitle.ToState("title");
            _creditsAmount.SetText(inviteReward.CreditsAmount.ToCommaSeparatedString());
            _description.ToState("description");
            _maxFriends.SetText(inviteReward.MaxFriends.ToString());
            _applicableLevel.SetText(inviteReward.ApplicableLevel.ToString());
        }

        public IReadOnlyList<GameComponent> Views => _views;

        public Size ItemSize => Content.BoundingRect.Size();
    }
}
