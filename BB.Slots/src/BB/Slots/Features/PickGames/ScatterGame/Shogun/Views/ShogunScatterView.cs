/*
 * Scatter view that, for a given round, resets each button and gives it a randomly shuffled icon
 * index.
 */
using System;
using System.Linq;

using ContentSystem.Scenes;

using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;

using BB.Features.Assets.Common;

using BB.MonosyneExt.Utils;

using BB.Slots.Features.PickGames.Common.Views;

using BB.Slots.Features.PickGames.ScatterGame.Common.Views;

using BB.Utils;

namespace BB.Slots.Features.PickGames.ScatterGame.Shogun.Views
{
    internal class ShogunScatterView : ScatterPickGameView, IShogunScatterView
    {
        public ShogunScatterView(ContainerNode root, IHierarchicContentManager contentManager, ICommonSounds commonSounds) : base(root, contentManager, commonSounds)
        {
        }

        public void CustomizeButtons(int roundIndex)
        {
            var buttons = NodesProvider.GetButtonsForRound(roundIndex);

            var random = Content.Game.Random;
            // Sorting 0..n-1 by a random key yields a permutation, so each icon index is used
            // once. With three buttons, the order [2, 0, 1] gives button 0 the icon_2 state.
            var newIndices = Enumerable.Range(0, buttons.Length).OrderBy(key => random.Next()).ToArray(buttons.Length);

            for(var i = 0; i < buttons.Length; ++i)
            {
                var button = buttons[i];

                // Every button in the round goes back to "up", even one whose icon element lacks
                // the chosen state.
                button.ToState("up");
                
                var icon = $"icon_{newIndices[i]}";
                foreach(var element in button.FindAllById<IControlComponentHolder>("action_type_ctrl"))
                {
                    // An element that lacks the chosen icon state is left unchanged instead of
                    // failing.
                    if(element.HasState(icon))
                    {
                        element.ToState(icon);
                    }
                }
            }
        }
    }
}
