/*
 * Wraps the bingo counter node of the mini game content. It switches named states on the
 * "bingo_counter" holder for showing, mode and animation, and writes the same text to every
 * matching text node. When the node raises "startStateCatchBingo", it fires ReadyToCatchBingo,
 * which the controller waits for before the character catches the bingo.
 */
using System;
using System.Collections.Generic;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
    internal class PlainTrailMiniGameBingoCounterComponent : IPlainTrailMiniGameBingoCounterComponent
    {
        private readonly IControlComponentHolder _bingoCounterStates;
        private readonly IReadOnlyList<AbstractTextRendererNode> _counterTextNodes;
        private readonly IReadOnlyList<AbstractTextRendererNode> _progressTextNodes;

        /// <summary>
        /// Starts with an empty delegate, so Invoke needs no null check when nobody is subscribed.
        /// </summary>
        public event Action ReadyToCatchBingo = delegate { };
        
        public PlainTrailMiniGameBingoCounterComponent(AbstractNode rootNode)
        {
            _bingoCounterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo_counter");
            // Uses FindAllById, so every "counter_txt" node gets the same text.
            _counterTextNodes = rootNode.FindAllById<AbstractTextRendererNode>("counter_txt");
            _progressTextNodes = rootNode.FindAllById<AbstractTextRendererNode>("progress_value");
            
            rootNode.FindByIdAndVerify<ContainerNode>("bingo_counter").AddEventHandler("startStateCatchBingo", _ =>
            {
                ReadyToCatchBingo.Invoke();
            });
        }
        
        public void Show()
        {
            _bingoCounterStates.ToState("show");
        }

        public void SetMode(int index)
        {
            // An index of 2 selects the state "mode_2".
            _bingoCounterStates.ToState($"mode_{index}");
        }

        public void SetBingosCountValue(int count)
        {
            var countText = count.ToString();
            _counterTextNodes.ForEach(x => x.SetText(countText));
        }

        public void SetProgressValue(int progress)
        {
            // A progress of 15 is shown as "+15"; a negative value shows as "+-15".
            var progressText = $"+{progress}";
            _progressTextNodes.ForEach(x => x.SetText(progressText));
        }

        public Task PlayAnimationAsync()
        {
            return _bingoCounterStates.ToStateAsync("anim");
        }
    }
}
