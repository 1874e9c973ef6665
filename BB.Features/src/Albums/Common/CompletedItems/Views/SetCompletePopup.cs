/*
 * Fills and animates the set-complete popup. It shows the reward amount with comma separators,
 * sends a per-set animation event to the set animation and the title text, and starts the ribbon
 * animation. When the reward text enters its transition state, it is moved to draw above the sets
 * layout.
 */
using System.Threading.Tasks;
using BB.Features.Albums.Common.CompletedItems.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Features.Utils;
using Monosyne.Content;

namespace BB.Features.Albums.Common.CompletedItems.Views
{
    public class SetCompletePopup : AlbumCollectPopupBase, ISetCompletePopup
    {
        public SetCompletePopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager, keyboardSettings)
        {
        }

        protected override Task ShowCompleteAnimationInternalAsync(CompletedItemModelBase completedItemModel)
        {
            // Set models are expected to be CompletedContainerModel; any other model type makes
            // this cast throw.
            var completedSetModel = (CompletedContainerModel)completedItemModel;

            Content.FindById<AbstractTextRendererNode>("amount").ChangeText(
                completedSetModel.Reward.Amount.ToCommaSeparatedString());

            // For set id 7, the event parameter is "set_7", and both the set animation and the
            // title text receive it.
            var animationId = string.Format("set_{0}", completedSetModel.Id);

            Content.FindById<IControlComponentHolder>("set_anim").StateMachine.SendEvent(new ParamEvent<string>(animationId));

            Content.FindById<AbstractNode>("title").FindById<IControlComponentHolder>("text").StateMachine.SendEvent(new ParamEvent<string>(animationId));
            
            Content.FindById<IControlComponentHolder>("reward_text").StateMachine.FindStateById("transition").Entering += OnRewardsTransitionStateEntering;

            // The returned task is the ribbon reaching its start state, which is what the
            // controller awaits.
            return Content.FindById<IControlComponentHolder>("ribbon").ToStateAsync("start");
        }

        private void OnRewardsTransitionStateEntering()
        {
            var setsLayout = Content.FindById<AbstractNode>("sets");
            // Drawing one above the sets layout keeps the reward text in front during the
            // transition; for example, it becomes 4 when sets is 3.
            Content.FindById<AbstractNode>("reward_text").DrawOrder = setsLayout.DrawOrder + 1;
        }
    }
}
