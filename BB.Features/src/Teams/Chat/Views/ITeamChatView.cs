/*
 * Declares the chat screen. It raises events for sending text, tapping a received message's
 * avatar, retrying or removing a reply message, and the request button and its timer. It takes a
 * table model, clears input, scrolls, and switches the request button between enabled, timer and
 * disabled states.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Teams.CommonModules.MemberTooltip.Models;
using BB.Features.Teams.Chat.Models;
using BB.Features.Views.Components;

namespace BB.Features.Teams.Chat.Views
{
    public interface ITeamChatView : global::BB.Assets.IContentView
    {
        event Action<string> SendClicked;
        /// <summary>
        /// Passes both the received row view and its model to the handler.
        /// </summary>
        event Action<TeamChatReceivedMessageTemplateView, TeamChatReceivedMessageModel> AvatarButtonClicked;
        event Action<TeamChatReplyMessageModel> RetrySendClicked;
        event Action<TeamChatReplyMessageModel> RemoveMessageClicked;

        event Action RequestClicked;
        event Action RequestTimerFinished;

        void SetDataModel(TeamChatTableModel model);
        void ClearInputText();
        /// <summary>
        /// Returns a task that can be awaited and cancelled by the token while scrolling to a list
        /// element.
        /// </summary>
        Task ScrollToAsync(IScrollableListComponentElement template, CancellationToken token);
        TeamMemberTooltipTemplatePosition GetTemplatePosition(IScrollableListComponentElement template);

        void ShowMessageNew();
        void EnableRequestButton();
        /// <summary>
        /// Takes the timer's span as a TimeSpan; RequestTimerFinished is the matching event.
        /// </summary>
        void ShowRequestButtonTimer(TimeSpan span);
        void DisableRequestButton();
    }
}
