/*
 * Exposes a progress bar node and a holder of dice-state controls. Init receives the items
 * progress model, and AnimateFill takes no arguments, so it can only animate from state the
 * component already holds.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views.Components
{
    using BB.Features.DiceMetaChallange.Infrastructure.Models;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3.Widgets;

    public interface IPoisonProgressComponent
    {
        ProgressBarNode ProgressBar { get; }

        IControlComponentHolder DiceStates { get; }
            
        void Init(DiceMetaItemsProgressModel itemsProgressModel);

        void AnimateFill();
    }
}
