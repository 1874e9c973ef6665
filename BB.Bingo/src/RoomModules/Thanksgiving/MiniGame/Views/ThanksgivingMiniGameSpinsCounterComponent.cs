/*
 * Drives the spins counter on the wheel: a front "spin_counter" state holder and a back
 * "spin_counter_back" one, plus every "counter" indicator node and "counter_txt" label found under
 * the root. Modes and hiding are applied to front and back together, while the fill animation
 * flies the front and can fade the back. Four node events raised on "spin_counter" are relayed as
 * C# events, asking the caller to set the count, show wheel sector rewards, or show the spin or
 * stub button.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Utils;
using Monosyne.Events;
using Monosyne.Scene;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameSpinsCounterComponent :
        IThanksgivingMiniGameSpinsCounterComponent
    {
        private readonly IControlComponentHolder _spinsCounterStates;
        private readonly IControlComponentHolder _spinsCounterBackStates;
        private readonly IReadOnlyList<IControlComponentHolder> _counterIndicatorStatesNodes;
        private readonly IReadOnlyList<AbstractTextRendererNode> _counterIndicatorTextNodes;

        public ThanksgivingMiniGameSpinsCounterComponent(
            AbstractNode rootNode)
        {
            _spinsCounterStates = rootNode.FindById<IControlComponentHolder>("spin_counter");
            _spinsCounterBackStates = rootNode.FindById<IControlComponentHolder>("spin_counter_back");
            // FindAllById returns every matching node, so the indicator methods act on all
            // counters at once.
            _counterIndicatorStatesNodes = rootNode.FindAllById<IControlComponentHolder>("counter");
            _counterIndicatorTextNodes = rootNode.FindAllById<AbstractTextRendererNode>("counter_txt");

            // Same "spin_counter" id as _spinsCounterStates, looked up again as a container to
            // attach the event handlers.
            var spinCounterNode = rootNode.FindById<ContainerNode>("spin_counter");
            spinCounterNode.AddEventHandler("SetSpinsCountRequired", e => SetSpinsCountRequired());
            spinCounterNode.AddEventHandler("ShowSectorsRewardsRequired", e => ShowWheelSectorsRewardsRequired());
            spinCounterNode.AddEventHandler("ShowSpinButtonRequired", e => ShowSpinButtonRequired());
            spinCounterNode.AddEventHandler("ShowStubButtonRequired", e => ShowStubButtonRequired());
        }

        /// <summary>
        /// Start with empty handlers so raising them from the node events never meets a null
        /// delegate.
        /// </summary>
        public event Action SetSpinsCountRequired = () => { };
        public event Action ShowWheelSectorsRewardsRequired = () => { };
        public event Action ShowSpinButtonRequired = () => { };
        public event Action ShowStubButtonRequired = () => { };

        public void HideSpinsCounter()
        {
            _spinsCounterStates.ToState("empty");
            _spinsCounterBackStates.ToState("empty");
        }

        /// <summary>
        /// Builds the state name from the number, for example 2 gives "mode_2", and applies it to
        /// both the front and the back.
        /// </summary>
        public void SetMode(int modeNumber)
        {
            _spinsCounterStates.ToState($"mode_{modeNumber}");
            _spinsCounterBackStates.ToState($"mode_{modeNumber}");
        }

        /// <summary>
        /// Writes the same text to every counter label, for example 3 gives "3" on each.
        /// </summary>
        public void SetSpinsCount(int count)
        {
            _counterIndicatorTextNodes.ForEach(x => x.SetText(count.ToString()));
        }

        public void HideSpinsCount()
        {
            _counterIndicatorStatesNodes.ForEach(x => x.ToState("hide"));
        }

        /// <summary>
        /// On the last spin the back starts "disappear" without being awaited; the returned task
        /// only follows the front's "fly" transition.
        /// </summary>
        public Task ShowFillWheelAnimationAsync(bool isLastSpin)
        {
            if (isLastSpin)
            {
                _spinsCounterBackStates.ToState("disappear");
            }
            return _spinsCounterStates.ToStateAsync("fly");
        }

        /// <summary>
        /// Resets only the front holder; the back keeps its current state.
        /// </summary>
        public void SetDefault()
        {
            _spinsCounterStates.ToState("default");
        }
    }
}
