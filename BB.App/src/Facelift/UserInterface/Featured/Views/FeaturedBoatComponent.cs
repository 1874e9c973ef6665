/*
 * Wraps one boat node of the featured boats layout. It exposes the boat's click, its animation
 * state, its layout visibility, and two placeholders: one for the featured content and one for a
 * badge. The boat state node and both placeholders are looked up once in the constructor. Width is
 * also read once there, from the node's bounding rectangle.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Featured.Views
{
    internal class FeaturedBoatComponent : IFeaturedBoatComponent
    {
        private readonly BoundsLayoutElementNode _content;
        private readonly Monosyne.Scene.V3.ControlNode _control;
        private readonly Monosyne.Scene.V3.ContainerNode _featuredPlaceholder;
        private readonly Monosyne.Scene.V3.ContainerNode _badgePlaceholder;
        private IContentView _featuredContent;

        public FeaturedBoatComponent(BoundsLayoutElementNode content)
        {
            _content = content;
            _control = content.FindByIdAndVerify<Monosyne.Scene.V3.ControlNode>("boat_stm");
            _featuredPlaceholder = content.FindByIdAndVerify<Monosyne.Scene.V3.ContainerNode>("featured_ph");
            _badgePlaceholder = content.FindByIdAndVerify<Monosyne.Scene.V3.ContainerNode>("badge_ph");

            var boatButtonNode = content.FindByIdAndVerify<ButtonNode>("boat_btn");

            // Forwards the button click through the component's own event, which starts with an
            // empty delegate so raising it never meets null.
            boatButtonNode.Clicked += () => Clicked();
            Width = content.BoundingRect.Width;
        }

        public event Action Clicked = delegate { };

        public int Width { get; }

        public bool Visible
        {
            get => _content.Visible;
            // Goes through SetLayoutElementVisibility rather than setting Visible directly, while
            // the getter reads the node's Visible flag.
            set => _content.SetLayoutElementVisibility(value);
        }

        /// <summary>
        /// Only one featured content may be held; call RemoveFeaturedContent before setting
        /// another, or this throws.
        /// </summary>
        public void SetFeaturedContent(IContentView content)
        {
            if (_featuredContent != null)
            {
                throw new InvalidOperationException("Content already set");
            }

            _featuredContent = content;
            // Scales the content to fit the placeholder's height.
            _featuredPlaceholder.AddWithScaling(_featuredContent, Monosyne.Renderers.StretchMode.FitHeight);
        }

        /// <summary>
        /// Detaches and returns the current content, or null when none was set, and clears the slot
        /// so SetFeaturedContent can be called again.
        /// </summary>
        public IContentView RemoveFeaturedContent()
        {
            IContentView content = _featuredContent;
            if (content != null)
            {
                _featuredPlaceholder.RemoveChild(content);
            }

            _featuredContent = null;
            return content;
        }

        /// <summary>
        /// Move, SlowDown and Stop each switch the boat_stm state node to the named animation
        /// state.
        /// </summary>
        public void Move()
        {
            _control.ToState("move_anim");
        }

        public void SlowDown()
        {
            _control.ToState("stop_anim");
        }

        public void Stop()
        {
            _control.ToState("idle_anim");
        }

        /// <summary>
        /// Adds the badge as another child; any badge added earlier stays in place.
        /// </summary>
        public void SetBadge(IContentView content)
        {
            _badgePlaceholder.AddChild(content);
        }
    }
}
