/*
 * A single flying reward item. Its motion is driven by the start, fly and end states of its item
 * component.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.LoginRewards.Views
{
    internal class LoginRewardFlyView : UiControl, ILoginRewardFlyView
    {
        private readonly IControlComponentHolder _flyItemStates;

        public LoginRewardFlyView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode,
            contentManager)
        {
            _flyItemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item");
        }

        public void Setup(int flyOrder)
        {
            // Later items get a lower draw order: flyOrder 0 gives int.MaxValue and flyOrder 3
            // gives int.MaxValue - 3. A non-negative flyOrder keeps the value in range.
            Content.DrawOrder = int.MaxValue - flyOrder;
        }

        public void SetPosition(AbstractNode flyFrom)
        {
            // Places the item at flyFrom, expressed in the coordinates of the item's own content.
            Content.TransformModel.Position = flyFrom.CalculateRelativePosition(Content);
        }

        public Task MoveInAsync()
        {
            return _flyItemStates.ToStateAsync("start");
        }

        public Task MoveOutAsync()
        {
            return _flyItemStates.ToStateAsync("end");
        }

        public Task FlyAsync(AbstractNode flyTo, AbstractNode flyFrom = null)
        {
            // The move uses the fly state's duration, so the position movement and the state
            // animation end together. The returned task finishes when both have finished.
            var flyDuration = _flyItemStates.FindStateDuration("fly");
            return Task.WhenAll(
                Content.GetMoveAction(flyTo, flyDuration, flyFrom).StartActionAsync(Content.GetFramePulse()),
                _flyItemStates.ToStateAsync("fly")
            );
        }
    }
}
