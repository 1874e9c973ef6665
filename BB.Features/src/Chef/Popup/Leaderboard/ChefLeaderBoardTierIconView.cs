/*
 * Animates a tier icon through two state holders: one chooses which tier artwork is shown, the
 * other plays the "start", "fly" and "end" states. The async methods return the transition's task
 * so a caller can await each phase; nothing here enforces their order.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal class ChefLeaderBoardTierIconView : UiControl
    {
        private readonly IControlComponentHolder _tierIconStates;
        private readonly IControlComponentHolder _tierTypeStates;

        public readonly float FlyDuration;

        public ChefLeaderBoardTierIconView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _tierIconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier_icon_states");
            _tierTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier_type");

            // Read once at construction so callers can time other motion to the "fly" state
            // without starting it.
            FlyDuration = _tierIconStates.FindStateDuration("fly");
        }

        public void Setup(int tierId)
        {
            _tierTypeStates.ToState($"tier_{tierId}");
        }

        public Task StartAsync()
        {
            return _tierIconStates.ToStateAsync("start");
        }

        public Task FlyAsync()
        {
            return _tierIconStates.ToStateAsync("fly");
        }

        public Task EndAsync()
        {
            return _tierIconStates.ToStateAsync("end");
        }
    }
}
