/*
 * Wraps an icon placeholder and a multiline text node to show an event's details. SetIcon and
 * SetDescriptions fill them, and Clear empties both.
 */
namespace BB.Features.Badges.Views
{
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using Utils;

    public class EventDetailsView
    {
        private readonly ContainerNode _iconPlaceHolder;
        private readonly MultilineBitmapTextNode _descriptionNode;

        public EventDetailsView(ContainerNode iconPlaceHolder, MultilineBitmapTextNode descriptionNode)
        {
            _iconPlaceHolder = iconPlaceHolder;
            _descriptionNode = descriptionNode;
        }
        
        public void SetIcon(ContainerNode icon)
        {
            // Scales the icon to cover the placeholder in both directions before adding it.
            icon.Scale(_iconPlaceHolder, Monosyne.Renderers.StretchMode.Outer, Monosyne.Renderers.StretchDirection.Both);
            _iconPlaceHolder.AddChild(icon);
        }

        public void SetDescriptions(string description1, string description2)
        {
            // Joins the two descriptions with a line break and fits the result into the node.
            _descriptionNode.FitText(description1 + BB.Utils.StringConstants.NewLine + description2);
        }

        public void Clear()
        {
            _descriptionNode.SetText(string.Empty);
            // Destroys the added icons, not just detaches them.
            _iconPlaceHolder.RemoveAllChildren(Monosyne.Components.ComponentRemoveMode.Destroy);
        }
    }
}
