/*
 * View for the custom spin button object in the main slot package; it exposes the child button
 * with id "btn_spin", looked up once at construction.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views.Bottom.V1
{
    [SlotResource(SlotPackages.Main, "btn_custom_spin.object")]
    public class CustomSpinButtonView : SlotViewBase, ICustomSpinButtonView
    {
        public CustomSpinButtonView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
            Button = root.FindById<ButtonNode>("btn_spin");
        }

        public ButtonNode Button { get; }
    }
}
