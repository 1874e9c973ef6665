/*
 * Wraps the scene node of the flying VIP XP reward: it finds an icon placeholder and an animation
 * state holder by id at construction, places an icon in the placeholder, and switches between the
 * "win" and "fly" states.
 */
namespace BB.Bingo.RoomModules.VipXp.RoundSummary.Views
{
    using System.Threading.Tasks;
    using Assets;
    using Monosyne.Content;
    using MonosyneExt;
    using Monosyne.Scene.Components;
    using Monosyne.Renderers;
    using MonosyneExt.Utils;
    using Monosyne.Scene.V3;

    internal class VipXpFlyRewardView : UiControl, IVipXpFlyRewardView
    {
        private readonly IControlComponentHolder _flyRewardStates;
        private readonly ContainerNode _flyRewardViewPlaceholder;

        public VipXpFlyRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
             contentManager)
        {
            _flyRewardViewPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("vip_xp_ph");
            _flyRewardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fly_anim_states");
        }

        public void SetIcon(IContentView icon)
        {
            // The icon is scaled with ZoomToFill to cover the placeholder; VipXpState calls this
            // with the icon it just detached from the state view.
            _flyRewardViewPlaceholder.AddWithScaling(icon, StretchMode.ZoomToFill);
        }

        /// <summary>
        /// Returns the transition task so callers can await the win state; SetFlyState returns
        /// nothing to await.
        /// </summary>
        public Task SetWinStateAsync()
        {
            return _flyRewardStates.ToStateAsync("win");
        }

        public void SetFlyState()
        {
            _flyRewardStates.ToState("fly");
        }
    }
}
