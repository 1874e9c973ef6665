/*
 * Shows a chat message's posting time in the dispatchTimeTxt node, formatted with four format
 * strings loaded from the team_chat_message_time_format config. The config and the text node are
 * looked up once in the constructor. Each SetPostedAt call builds a TeamChatTimeFormat from them
 * and lets GetChatDateTime choose the format by how old the timestamp is.
 */
using BB.Assets;
using BB.Features.Teams.Chat.Converters;
using BB.Features.Teams.Chat.Models;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Chat.Common.Views
{
    internal class TeamChatMessageFooterComponent
    {
        private const string _configPath = "team_chat_message_time_format";

        private readonly Config _config;
        private readonly AbstractTextRendererNode _dispatchTimeTxt;

        public TeamChatMessageFooterComponent(IHierarchicContentManager contentManager, AbstractNode rootNode)
        {
            _config = contentManager.LoadConfig<Config>(_configPath);
            _dispatchTimeTxt = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("dispatchTimeTxt");
        }

        public void SetPostedAt(long postedAt)
        {
            _dispatchTimeTxt.SetText(GetTime(postedAt));
        }

        private string GetTime(long timestampMs)
        {
            var teamChatTimeFormat =
                new TeamChatTimeFormat(
                    _config.previousYearTimeFormat,
                    _config.currentYearTimeFormat,
                    _config.currentTimeFormat,
                    _config.yesterdayTimeFormat);

            return timestampMs.GetChatDateTime(teamChatTimeFormat);
        }

        /// <summary>
        /// Filled by LoadConfig; its four strings are passed in this order to TeamChatTimeFormat.
        /// </summary>
        private sealed class Config
        {
            public string previousYearTimeFormat;
            public string currentYearTimeFormat;
            public string currentTimeFormat;
            public string yesterdayTimeFormat;
        }
    }
}
