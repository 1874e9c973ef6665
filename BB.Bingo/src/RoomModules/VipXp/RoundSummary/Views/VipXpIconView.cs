/*
 * A plain UI control for the VIP XP icon; its scene resource is named by the attribute, which is
 * why VipXpState creates it without passing a path, unlike the other two views.
 */
namespace BB.Bingo.RoomModules.VipXp.RoundSummary.Views
{
    using BB.Assets;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using PackageAttributes;

    [SceneResource("external/features/lib", "iconvipxp.object")]
    internal class VipXpIconView : UiControl, IVipXpIconView
    {
        public VipXpIconView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
        }
    }
}
