/*
 * Drives a minion creature's animation by switching states on the "minion" component holder under
 * the root node. Each Show...Async method picks a state name, choosing the "fast_" variant in fast
 * mode, and returns the task of that state change. Daub and move states append a caller-given
 * direction to the name. Scene events named "daub" and "start_move" are forwarded as ReadyToDaub
 * and ReadyToMove, so callers can time daubing and movement to the animation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views {
    internal class MinionsCreatureView : UiControl, IMinionsCreatureView {
        private readonly IControlComponentHolder _creatureStates;

        public MinionsCreatureView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            // Looked up once at construction; every state change in this class goes through this
            // holder.
            _creatureStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("minion");

            // Registered once here and never removed by this class, so they live as long as the
            // root node.
            _rootNode.AddEventHandler("daub", _ => ReadyToDaub?.Invoke());
            _rootNode.AddEventHandler("start_move", _ => ReadyToMove?.Invoke());
        }

        /// <summary>
        /// Each event starts with an empty handler, so raising it before anyone subscribes does
        /// nothing.
        /// </summary>
        public event Action ReadyToDaub = () => { };
        public event Action ReadyToMove = () => { };

        public Task ShowTeaseStateAsync(bool isFastMode, CancellationToken cancellationToken) {
            return _creatureStates.ToStateAsync(isFastMode ? "fast_tease" : "tease", cancellationToken);
        }

        public Task ShowDieStateAsync(bool isFastMode, CancellationToken cancellationToken) {
            return _creatureStates.ToStateAsync(isFastMode ? "fast_disappear" : "disappear", cancellationToken);
        }

        public Task ShowRewardStateAsync(bool isFastMode, CancellationToken cancellationToken) {
            return _creatureStates.ToStateAsync(isFastMode ? "fast_credits" : "credits", cancellationToken);
        }

        public Task ShowCollectStateAsync(bool isFastMode, CancellationToken cancellationToken) {
            return _creatureStates.ToStateAsync(isFastMode ? "fast_collect" : "collect", cancellationToken);
        }

        public Task ShowDaubStateAsync(bool isFastMode, string direction, CancellationToken cancellationToken) {
            // Example: direction "left" in fast mode gives "fast_daub_left". The direction is used
            // as given, so it must match a state that exists in the scene.
            return _creatureStates.ToStateAsync(isFastMode ? "fast_daub_" + direction : "daub_" + direction, cancellationToken);
        }

        /// <summary>
        /// The two flags choose one of four states, such as fast mode with isStart false giving
        /// "fast_teleport_finish".
        /// </summary>
        public Task ShowTeleportStateAsync(bool isFastMode, bool isStart, CancellationToken cancellationToken) {
            if (isFastMode) {
                if (!isStart) {
                    return _creatureStates.ToStateAsync("fast_teleport_finish", cancellationToken);
                } else {
                    return _creatureStates.ToStateAsync("fast_teleport_start", cancellationToken);
                }
            }

            if (!isStart) {
                return _creatureStates.ToStateAsync("teleport_finish", cancellationToken);
            } else {
                return _creatureStates.ToStateAsync("teleport_start", cancellationToken);
            }
        }

        public Task ShowMoveStateAsync(bool isFastMode, string direction, CancellationToken cancellationToken) {
            // Builds its name the same way as the daub state, for example "move_up" when fast mode
            // is off.
            return _creatureStates.ToStateAsync(isFastMode ? "fast_move_" + direction : "move_" + direction, cancellationToken);
        }

        public void ShowDefaultState() {
            // Set without waiting or a token, unlike the other states.
            _creatureStates.ToState("default");
        }

        public Task ShowReleaseStateAsync(bool isFastMode, CancellationToken cancellationToken) {
            return _creatureStates.ToStateAsync(isFastMode ? "fast_release" : "release", cancellationToken);
        }

        public Task ShowLandStateAsync(bool isFastMode, CancellationToken cancellationToken) {
            return _creatureStates.ToStateAsync(isFastMode ? "fast_land" : "land", cancellationToken);
        }
    }
}
