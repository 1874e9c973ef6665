/*
 * Wraps the diner badge control so the restaurant-completed controller can start its fly
 * animation, await the moment the flying state is entered, and read that state's length to time
 * the badge's path across the screen.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted
{
    public class ChefRestaurantCompletedBadgeView : UiControl, IChefRestaurantCompletedBadgeView
    {
        private readonly IControlComponentHolder _control;

        public ChefRestaurantCompletedBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _control = rootNode.FindById<IControlComponentHolder>("diner_badge");

            // Read once here; the controller passes it as the duration of the Bezier move, so the
            // path and the flying state run for the same time.
            FlyingStateDuration = _control.FindStateDuration("flying");
        }

        public float FlyingStateDuration { get; }

        public void ShowFlyAnimation()
        {
            _control.ToState("fly");
        }

        public System.Threading.Tasks.Task WaitForStartFlyingAsync()
        {
            return _control.WaitForStateAsync("flying", WaitForStateCondition.Enter);
        }
    }
}
