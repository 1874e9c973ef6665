/*
 * Binds one round of the pick game to its scene. The constructor collects two fixed rows of
 * buttons, one from each phase container, plus an instruction control. The prize-text methods look
 * up a label control for each prize pool by that pool's Label. SetPrizeTexts writes each pool's
 * amount, and DimPrizeTexts switches the label to a dim state. Pools with no matching control are
 * skipped. The instruction control is shown or hidden per phase through state names built from the
 * phase index.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Info;
using BB.Slots.Common.Views;
using BB.Slots.Features.SelectionGames.Views;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Models;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Views
{
    internal class PuppyLoveRoundView : IntegratedSelectionRoundView, IPuppyLoveRoundView
    {
        /// <summary>
        /// Both rows use this count. The lookups expect item_0 to item_3 in each phase container.
        /// </summary>
        private const int ButtonsCount = 4;

        private readonly IControlComponentHolder _instruction;

        public PuppyLoveRoundView(ContainerNode container) : base(container)
        {
            _instruction = container.FindById<IControlComponentHolder>("instruction_cont");

            var cellGroup = container.FindById("phase_container_0");
            // Prize buttons come from phase_container_0. Multiplier buttons come from
            // phase_container_1 and reuse the same item ids, because each lookup is scoped to its
            // own container.
            PrizeButtons  = new ButtonNode[ButtonsCount];
            for (var i = 0; i < ButtonsCount; i++)
            {
                PrizeButtons[i] = cellGroup.FindById<ButtonNode>($"item_{i}");
            }

            var cellGroup2 = container.FindById("phase_container_1");
            MultiplierButtons = new ButtonNode[ButtonsCount];
            for (var i = 0; i < ButtonsCount; i++)
            {
                MultiplierButtons[i] = cellGroup2.FindById<ButtonNode>($"item_{i}");
            }
        }

        public ButtonNode[] PrizeButtons { get; }
        public ButtonNode[] MultiplierButtons { get; }

        public void DimPrizeTexts(PuppyLovePrizePool[] pools)
        {
            foreach (var pool in pools)
            {
                // The control is looked up on every call. A pool with Label 5 maps to
                // label_5_cont.
                var control = Content.FindById<IControlComponentHolder>($"label_{pool.Label}_cont");
                if (control != null)
                {
                    control.ToStateSafe("dim");
                }
            }
        }

        public void SetPrizeTexts(PuppyLovePrizePool[] pools)
        {
            foreach (var pool in pools)
            {
                // Same lookup as in DimPrizeTexts, here typed as a plain node, because only its
                // tf_jackpot text is changed.
                var control = Content.FindById($"label_{pool.Label}_cont");
                if (control != null)
                {
                    control.ChangeText(pool.Amount.ToCommaSeparatedString(), "tf_jackpot");
                }
            }
        }

        /// <summary>
        /// The phase index picks the state name, so phase 1 shows show_1 and is hidden with hide_1.
        /// </summary>
        public void ShowInstruction(int phaseIndex) => _instruction.ToStateSafe($"show_{phaseIndex}");

        public void HideInstruction(int phaseIndex) => _instruction.ToStateSafe($"hide_{phaseIndex}");
    }
}
