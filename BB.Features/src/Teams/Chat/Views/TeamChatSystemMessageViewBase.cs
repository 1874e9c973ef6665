/*
 * Shared base for system chat items. It exposes the root node's extracted layers as Views, gives
 * the scrollable list the root's position, and holds an ItemSize that subclasses set.
 */
using BB.Assets;
using BB.Features.Teams.Chat.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;

namespace BB.Features.Teams.Chat.Views
{
    public abstract class TeamChatSystemMessageViewBase : BB.Assets.UiControl, ITeamChatTemplateView, IScrollableListComponentElement
    {
        private readonly IDisposable _disposeLayers;

        protected TeamChatSystemMessageViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
            // The handle returned by the extraction is kept and disposed in OnDispose, before the
            // base control is disposed.
            _disposeLayers = rootNode.ExtractLayersForScrollItem(out var views);
            Views = views;
        }

        public IReadOnlyList<Monosyne.Components.GameComponent> Views { get; }
        /// <summary>
        /// Subclasses set ItemSize: the member-action view does so on each SetData, and the
        /// new-message view does so once in its constructor.
        /// </summary>
        public Size ItemSize { get; protected set; }

        public Vector2D Position => _rootNode.TransformModel.Position;

        public Vector2D GetRelativePosition(AbstractNode node)
        {
            return _rootNode.CalculateRelativePosition(node);
        }

        protected override void OnDispose()
        {
            _disposeLayers.Dispose();
            base.OnDispose();
        }
    }
}
