/*
 * The round summary part that shows the VIP XP icon with a percentage text. It finds a placeholder
 * and a text node by id, sets the text and icon, and plays appearance and disappearance states on
 * the root node as awaitable tasks. RemoveIcon lets VipXpState hand the same icon on to the fly
 * view.
 */
namespace BB.Bingo.RoomModules.VipXp.RoundSummary.Views
{
    using System.Threading.Tasks;
    using BB.Assets;
    using Bingo.Common;
    using Bingo.RoomBasis.RoundSummary.Common;
    using ContentSystem.Scenes;
    using Monosyne.Components;
    using Monosyne.Content;
    using Monosyne.Renderers;
    using MonosyneExt;
    using MonosyneExt.Utils;
    using V3 = Monosyne.Scene.V3;
    internal class VipXpStateView : RoundSummaryPartialViewBase, IVipXpStateView
    {
        private readonly V3.ControlNode _rootControlNode;
        private readonly V3.ContainerNode _vipXpPlaceholder;
        private readonly V3.AbstractTextRendererNode _vipXpPercentageNode;

        public VipXpStateView(V3.ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            // The cast throws if the root is not a ControlNode; the show and hide states are
            // switched on this node.
            _rootControlNode = (V3.ControlNode)rootNode;
            // Lookups go through _rootNode from the base class, the same node passed in here.
            _vipXpPlaceholder = _rootNode.FindByIdAndVerify<V3.ContainerNode>("vip_xp_ph");
            _vipXpPercentageNode = _rootNode.FindByIdAndVerify<V3.AbstractTextRendererNode>("tf_vip_xp_text");
        }

        public Task ShowVipXpAsync()
        {
            return _rootControlNode.ToStateAsync("vipxpicon_appearance");
        }

        public Task HideVipXpAsync()
        {
            // VipXpState awaits ShowVipXpAsync and then this before it moves the icon away.
            return _rootControlNode.ToStateAsync("vipxpicon_disappearance_text");
        }

        public void SetXpPercentage(string xpPercentage)
        {
            // The text arrives already formatted; no number formatting happens here.
            _vipXpPercentageNode.SetText(xpPercentage);
        }

        public void SetIcon(IContentView icon)
        {
            _vipXpPlaceholder.AddWithScaling(icon, StretchMode.ZoomToFill);
        }

        public void RemoveIcon(IContentView icon)
        {
            // Detaches the icon without destroying it, so the fly view can take it next.
            _vipXpPlaceholder.RemoveChild(icon, ComponentRemoveMode.Detach);
        }
    }
}
