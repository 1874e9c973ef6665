/*
 * Wraps the social bubble content node: it forwards the button click as its own Clicked event,
 * exposes the bubble container's position and bounding rectangle, and creates the control that
 * animates it. The container's position at construction is kept as InitialPosition, which the
 * control restores.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.SocialBubble.Views
{
    internal class SocialBubbleView : ContentView, ISocialBubbleView
    {
        private readonly ContainerNode _container;
        private readonly ButtonNode _button;
        public event Action Clicked = () => { };

        public SocialBubbleView(ContainerNode content, IHierarchicContentManager contentManager)
            : base(content, contentManager)
        {
            _container = content.FindByIdAndVerify<ContainerNode>("fb_bubble_stm");
            _button = content.FindByIdAndVerify<ButtonNode>("fb_btn");
            _button.Clicked += () => Clicked();
            InitialPosition = _container.TransformModel.Position;
            // Created last because the control's constructor reads this view's Content.
            Control = new SocialBubbleControl(this);
        }

        public ISocialBubbleControl Control { get; }
        public Vector2D InitialPosition { get; }

        public Vector2D Position
        {
            get => _container.TransformModel.Position;
            set => _container.TransformModel.Position = value;
        }

        public Rectangle Bounds => _container.BoundingRect;
    }
}
