/*
 * Wraps a progress bar ("tickets_progress") and a dice-state container ("dice_container") found by
 * id under the root node. Init copies a model's Max and Value into the bar's numeric range, and
 * AnimateFill switches the root node itself to its "anim" state.
 */
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.DiceMetaChallange.Minigame.Views.Components
{
    public class PoisonProgressComponent : IPoisonProgressComponent
    {
        private readonly IControlComponentHolder _progressFill;

        public PoisonProgressComponent(AbstractNode componentRootNode)
        {
            ProgressBar = componentRootNode.FindById<ProgressBarNode>("tickets_progress");
            DiceStates = componentRootNode.FindById<IControlComponentHolder>("dice_container");

            // The root is cast with `as`, so this field is null when the root node does not
            // implement IControlComponentHolder. AnimateFill relies on it holding a value.
            _progressFill = componentRootNode as IControlComponentHolder;
        }

        public ProgressBarNode ProgressBar { get; }
        public IControlComponentHolder DiceStates { get; }

        public void Init(DiceMetaItemsProgressModel itemsProgressModel)
        {
            ProgressBar.Numeric.Max = itemsProgressModel.Max;
            ProgressBar.Numeric.Value = itemsProgressModel.Value;
        }
        
        public void AnimateFill()
        {
            _progressFill.ToState("anim");
        }
    }
}
