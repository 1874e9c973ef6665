/*
 * Shows a custom bet badge tier by switching the custom_badge_cont control to a state named after
 * the tier index. For example, SetBadge(3) moves it to tier_3.
 */
using BB.Assets;
using ContentSystem.Scenes;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    [SlotResource(SlotPackages.Main, "custom_badge.object")]
    public class CustomBetBadgeView : SlotViewBase, ICustomBetBadgeView
    {
        private readonly ControlNode _control;

        public CustomBetBadgeView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
            _control = root.FindById<ControlNode>("custom_badge_cont");
        }

        public void SetBadge(int index)
        {
            _control.ToState($"tier_{index}");
        }
    }
}
