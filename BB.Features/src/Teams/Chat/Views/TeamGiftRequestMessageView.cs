/*
 * Shows a gift-request row with a fixed set of member slots, found by the tg_member_ index
 * pattern. SetData fills the first slots with the model's users, resets the rest to default and
 * sets the footer's posted time. It also moves the progress indicator to "none" or to "m_"
 * followed by the last filled index. ItemSize is fixed at construction from the root node's bounds
 * and never changes with the data.
 */
using System.Linq;
using BB.Features.Teams.Chat.Common.Views;
using BB.Features.Teams.Chat.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using System;
using System.Collections.Generic;

namespace BB.Features.Teams.Chat.Views
{
    public class TeamGiftRequestMessageView : TeamChatSystemMessageViewBase,
        IDataView<TeamChatGiftRequestMessageModel>
    {
        private readonly TeamChatMessageFooterComponent _messageFooterComponent;
        private readonly Dictionary<int, TeamChatGiftRequestUserComponent> _userComponents;
        private readonly IControlComponentHolder _memberProgressStates;

        public TeamGiftRequestMessageView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory)
            : base(rootNode, contentManager)
        {
            ItemSize = rootNode.BoundingRect.Size();
            _messageFooterComponent = new TeamChatMessageFooterComponent(contentManager, rootNode);
            // Keys come from the node index in each id. The loops in SetUsers read keys 0 to
            // Count-1, so the slots must be numbered from 0 with no gaps.
            _userComponents = rootNode.GetNodesDictionaryByIndexFormat<ControlNode>("tg_member_{0}")
                .ToDictionary(x => x.Key, x => new TeamChatGiftRequestUserComponent(x.Value, avatarViewFactory, avatarViewModelFactory));
            _memberProgressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("member_progress");
        }

        /// <summary>
        /// With 3 users and 5 slots, slots 0 to 2 show users, slots 3 and 4 are reset, and the
        /// state is "m_2". With 7 users only 5 are shown, and the state is "m_4".
        /// </summary>
        public void SetData(TeamChatGiftRequestMessageModel model, int tag = 0)
        {
            var usersNumber = GetUsersNumber(model);
            SetUsers(model, usersNumber);
            _messageFooterComponent.SetPostedAt(model.PostedAt);
            _memberProgressStates.ToState(model.Users.Length == 0 ? "none" : $"m_{usersNumber - 1}");
        }

        private void SetUsers(TeamChatGiftRequestMessageModel model, int usersNumber)
        {
            for (var i = 0; i < usersNumber; i++)
            {
                _userComponents[i].SetUser(model.Users[i]);
            }

            // The leftover slots are reset, so a reused view shows no users from earlier data.
            for (var i = usersNumber; i < _userComponents.Count; i++)
            {
                _userComponents[i].SetDefault();
            }
        }

        /// <summary>
        /// Users beyond the slot count are dropped, never shown.
        /// </summary>
        private int GetUsersNumber(TeamChatGiftRequestMessageModel model)
        {
            return Math.Min(model.Users.Length, _userComponents.Count);
        }
    }
}
