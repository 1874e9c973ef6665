/*
 * Wraps the character's animation node. It plays named states and turns the node's
 * "start_show_jackpot" and "start_switch_counter" animation events into C# events.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
    /// <summary>
    /// Wraps the character node; its animation events tell the animator when to show a jackpot or
    /// switch the spin counter.
    /// </summary>
    public class LightningCharacterComponent : ILightningCharacterComponent
    {
        private readonly ControlNode _rootNode;

        /// <summary>
        /// The empty default handlers make Invoke safe even when nothing subscribes.
        /// </summary>
        public event Action StartShowJackpot = () => { };
        public event Action StartSwitchSpinCounter = () => { };

        public LightningCharacterComponent(ContainerNode rootNode)
        {
            // The container passed in must be a ControlNode, otherwise the cast throws.
            _rootNode = (ControlNode)rootNode;
            _rootNode.AddEventHandler("start_show_jackpot", e => StartShowJackpot.Invoke());
            _rootNode.AddEventHandler("start_switch_counter", e => StartSwitchSpinCounter.Invoke());
        }

        /// <summary>
        /// This is the only state here that can be awaited. The others start their state without
        /// waiting.
        /// </summary>
        public Task ShowSmallWinAsync() => _rootNode.ToStateAsync("small_win");

        public void ShowWinJackpot() => _rootNode.ToState("win_jackpot");

        public void ShowGreeting() => _rootNode.ToState("greeting");

        public void ShowPlayingGuitar() => _rootNode.ToState("playing_guitar");

        public void ShowFastPlayingGuitar() => _rootNode.ToState("fast_playing_guitar");
    }
}
