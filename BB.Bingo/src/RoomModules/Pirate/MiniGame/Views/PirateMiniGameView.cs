/*
 * Builds the whole pirate mini-game screen from a scene tree and hands out its parts. The
 * constructor wraps the root in a node whose state depends on the aspect ratio. It reads the timer
 * length and its countdown states, and creates one item component per "item_N" button. It also
 * builds the map, cannon, ship, character and win components; the cannon, ship and character all
 * share the "ship" node. Tier reward labels and map pieces are added later through
 * SetTierRewardValue and AddMapPieceView. The show and hide animations complete at once. The time
 * warning shows the timer before starting its countdown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views
{
    internal class PirateMiniGameView : BingoMiniGameViewBase, IPirateMiniGameView
    {
        [NotNull]
        private readonly TimerComponent _timer;
        /// <summary>
        /// Filled as an out value by GetTimerDurationMs, then passed back to StartTimerAsync when
        /// the countdown starts.
        /// </summary>
        private readonly int _timerCountdownStates;
        [NotNull, ItemNotNull]
        private readonly PirateItemSelectionComponent[] _pirateItemSelectionComponents;
        private readonly ContainerNode _mapPieceContainer;
        [NotNull, ItemNotNull]
        private readonly List<TierComponent> _tiersComponents;

        public PirateMiniGameView(
            [NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode.WrapByStateDependsOnAspectRatioNode("minigame", "minigame_screen", true), contentManager)
        {
            var timerStates = rootNode.FindById<IControlComponentHolder>("timer_states");
            _timer = new TimerComponent(timerStates);
            TimerDurationMs = _timer.GetTimerDurationMs(out _timerCountdownStates);

            // Buttons "item_0", "item_1" and so on are looked up by index starting at 0. Each one
            // keeps its position as its index, so the array order matches the item numbers.
            _pirateItemSelectionComponents = rootNode
                .FindByIndexFormat<ButtonNode>("item_{0}", 0)
                .Select((b, index) => new PirateItemSelectionComponent(index, b))
                .ToArray();

            // Built in the same order as the components, so index i here and in GetItemByIndex
            // refer to the same item.
            SelectionItems = _pirateItemSelectionComponents.Select(x => x.ItemSelection).ToArray();

            MapComponent = new PirateMapComponent(rootNode.FindById<ContainerNode>("map"));
            CannonComponent = new PirateCannonComponent(rootNode.FindById<ContainerNode>("ship"));
            ShipComponent = new PirateShipComponent(rootNode.FindById<ContainerNode>("ship"));
            CharacterComponent = new PirateCharacterComponent(rootNode.FindById<ContainerNode>("ship"));
            WinComponent = new PirateWinComponent(rootNode.FindById<ContainerNode>("win_animation"));
            _mapPieceContainer = rootNode.FindById<ContainerNode>("map_piece_container");
            _tiersComponents = new List<TierComponent>();
        }

        public float TimerDurationMs { get; }

        public ItemSelection[] SelectionItems { get; }

        public IPirateMapComponent MapComponent { get; }

        public IPirateCannonComponent CannonComponent { get; }

        public IPirateCharacterComponent CharacterComponent { get; }

        public IPirateShipComponent ShipComponent { get; }

        public IPirateWinComponent WinComponent { get; }

        public IPirateItemSelectionComponent GetItemByIndex(int index)
        {
            // An index outside the items found at construction throws the usual out-of-range
            // exception.
            return _pirateItemSelectionComponents[index];
        }

        public async Task ShowTimeWarningAsync(CancellationToken token)
        {
            await _timer.ShowTimerAsync();
            // The show animation is not given the token. A cancellation during it only stops the
            // countdown from starting.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _timer.StartTimerAsync(token, _timerCountdownStates);
        }

        public void SetTierRewardValue(int tier, string value)
        {
            // Looks up "tier_{tier}", so tier 2 uses "tier_2". Each call creates and keeps a new
            // component, so calling twice for one tier puts two components on the same node.
            var tierComponent =
                new TierComponent(_rootNode.FindById<ContainerNode>(string.Format("tier_{0}", tier)), value);
            _tiersComponents.Add(tierComponent);
        }

        public void AddMapPieceView(IPirateMapPieceView mapPiece, Vector2D worldPosition)
        {
            // The world point is converted into the container's local space, so the piece lands at
            // the given world position inside the container.
            mapPiece.Content.TransformModel.Position = _mapPieceContainer.CalculateWorldToLocal(worldPosition);

            _mapPieceContainer.AddChild(mapPiece);
        }

        public Task HideTimeWarningAsync()
        {
            // Resets the timer through the same TimerComponent that ShowTimeWarningAsync started.
            return _timer.ResetAsync();
        }

        public override Task ShowAnimatedAsync()
        {
            // This screen plays no enter or exit animation of its own; both tasks are already
            // complete.
            return Task.CompletedTask;
        }

        public override Task HideAnimatedAsync()
        {
            return Task.CompletedTask;
        }
    }
}
