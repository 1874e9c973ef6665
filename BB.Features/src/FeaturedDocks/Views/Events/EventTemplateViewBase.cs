/*
 * Shared logic for event cards. Subclasses supply container, icon placeholder and description
 * nodes. This class reports size from the container, fills the placeholder with an icon built from
 * the event type, and writes a two-line description. WithIcon and WithDescription return the view
 * so calls can be chained, and OnDispose detaches the added icon.
 */
using BB.Assets;
using BB.Features.CityEvents.Icons;
using BB.Features.CityEvents.Models;
using BB.Utils;
using Monosyne.Content;
using static BB.MonosyneExt.NodeExtensions;

namespace BB.Features.FeaturedDocks.Views.Events
{
    using Monosyne.Components;
    using Monosyne.Scene.V3;

    public abstract class EventTemplateViewBase : UiControl, IEventTemplateView
    {
        private const string EventText = "Event!";

        private readonly ICityEventIconFactory _cityEventIconFactory;
        private ContainerNode _icon;

        protected abstract ContainerNode Container { get; }
        protected abstract ContainerNode IconPlaceholder { get; }
        protected abstract MultilineTtfTextNode2 Description { get; }

        protected EventTemplateViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, ICityEventIconFactory cityEventIconFactory)
            : base(rootNode, contentManager)
        {
            _cityEventIconFactory = cityEventIconFactory;
        }

        /// <summary>
        /// Width and Height read the container's bounding rect, so they depend on the subclass
        /// having set its node in InitializeComponents.
        /// </summary>
        public int Width => Container.BoundingRect.Width;

        public int Height => Container.BoundingRect.Height;

        public IEventTemplateView WithIcon(RoomEventTypes type)
        {
            // When the factory cannot create an icon, nothing is scaled or added to the
            // placeholder.
            if (_cityEventIconFactory.TryCreate(type, out _icon))
            {
                _icon.Scale(IconPlaceholder);
                IconPlaceholder.AddChild(_icon);
            }

            return this;
        }

        public IEventTemplateView WithDescription(string description1, string description2)
        {
            // Example: (null, "Ends soon") gives "Event!", a newline, then "Ends soon"; an empty
            // second part still leaves the newline and a blank second line.
            var textDescription = string.IsNullOrEmpty(description1) ? EventText : description1;
            var textRemark = string.IsNullOrEmpty(description2) ? string.Empty : description2;

            Description.FitText(textDescription + StringConstants.NewLine + textRemark);
            return this;
        }

        protected override void OnDispose()
        {
            // Only an icon that was created is removed; ComponentRemoveMode.DisposeUnused is
            // passed for it.
            if (_icon != null)
                IconPlaceholder.RemoveChild(_icon, ComponentRemoveMode.DisposeUnused);
        }
    }
}
