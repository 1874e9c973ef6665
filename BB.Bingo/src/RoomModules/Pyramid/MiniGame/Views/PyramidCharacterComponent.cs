/*
 * Drives the pyramid character's node through named animation states and relays the node's
 * intro-finished event as CharacterIntroCompleted. Floor indices are zero-based while state names
 * are one-based, so floor 0 maps to "intro_floor_1" and "jump_1". The async setters return the
 * transition's task, while SetStateIntroLooped switches without waiting.
 */
using System;
using System.Threading.Tasks;

using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    public class PyramidCharacterComponent : IPyramidCharacterComponent
    {
        private readonly ControlNode _rootNode;
        /// <summary>
        /// Starts with a no-op handler, so Invoke needs no null check.
        /// </summary>
        public event Action CharacterIntroCompleted = () => { };

        public PyramidCharacterComponent(ControlNode rootNode)
        {
            _rootNode = rootNode;
            _rootNode.AddEventHandler("characterIntroAnimOver", (e) => CharacterIntroCompleted.Invoke());
        }

        public Task SetStateFloorIntroAsync(int floorIndex)
        {
            return _rootNode.ToStateAsync("intro_floor_" + (floorIndex + 1));
        }

        public Task SetStateFloorAdvanceAsync(int floorIndex)
        {
            return _rootNode.ToStateAsync("jump_" + (floorIndex + 1));
        }

        public Task SetStateIntroStartAsync()
        {
            return _rootNode.ToStateAsync("intro_start");
        }

        public Task SetStateIntroCompletedAsync()
        {
            return _rootNode.ToStateAsync("intro_complete");
        }

        /// <summary>
        /// Returns the "dance" change as an action object instead of a task, so it can be placed in
        /// an action sequence.
        /// </summary>
        public AbstractAction GetStateWin()
        {
            return _rootNode.ChangeStateAndWait("dance");
        }

        public void SetStateIntroLooped()
        {
            _rootNode.ToState("intro_onscreen");
        }
    }
}
