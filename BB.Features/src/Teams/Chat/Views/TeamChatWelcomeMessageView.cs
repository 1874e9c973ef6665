/*
 * Shows the welcome row of the team chat table, with the team name in it. The layers are extracted
 * once in the constructor into Views for the scrolling list, and the disposable that comes with
 * them is released in OnDispose. ItemSize is known only after SetData, which sets the team name
 * and then reads the preferred size of the main layout.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Teams.Chat.Models;
using BB.Features.Teams.Common.Views;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Utils;

namespace BB.Features.Teams.Chat.Views
{
    public class TeamChatWelcomeMessageView
        : UiControl, ITeamChatTemplateView, IDataView<TeamChatWelcomeMessageModel>
    {
        private readonly IDisposable _extractedLayersDisposeSource;
        private readonly AbstractTextRendererNode _welcomeTeamNameNode;

        public TeamChatWelcomeMessageView(ContainerNode rootNode, IHierarchicContentManager contentManager)
          : base(rootNode, contentManager)
        {
            _welcomeTeamNameNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>(
                "welcome_team_name_txt");

            // The returned disposable undoes the extraction, so it is kept until OnDispose.
            _extractedLayersDisposeSource =
                _rootNode.ExtractLayersForScrollItem(out var views);
            
            Views = views;
        }

        public IReadOnlyList<GameComponent> Views { get; }

        /// <inheritdoc />
        public Size ItemSize { get; private set; }

        /// <summary>
        /// The text is set before measuring, so the preferred size reflects the new team name.
        /// </summary>
        public void SetData(TeamChatWelcomeMessageModel model, int tag = 0)
        {
            _welcomeTeamNameNode.SetText(model.TeamName);

            var groupNode = _rootNode.FindById<LinearLayoutGroupNode>("RuleMainLayout");
            groupNode.AbstractLayoutGroup.GetElementInfo(out var info);
            
            // The preferred sizes are cast to int, which truncates them: a height of 120.7 gives
            // 120.
            var height = (int) info.Height.PrefferedSize;
            var width = (int) info.Width.PrefferedSize;
            
            ItemSize = new Size(width, height);
        }

        protected override void OnDispose()
        {
            _extractedLayersDisposeSource.Dispose();
            
            base.OnDispose();
        }
    }
}
