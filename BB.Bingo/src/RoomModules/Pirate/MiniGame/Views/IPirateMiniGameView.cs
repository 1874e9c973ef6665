/*
 * The pirate pick mini-game view, which is also a resettable warning timer view and a content view
 * with a Unit result. It exposes the map, cannon, character, ship and win components, and adds map
 * piece views at world positions.
 */
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Pick;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Assets;
using BB.Controllers;
using Monosyne;
namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views {
    internal interface IPirateMiniGameView :
        IPickMiniGameView,
        IResettableWarningTimerView,
        IContentViewWithResult<Unit> {
        IPirateMapComponent MapComponent { get; }
        IPirateCannonComponent CannonComponent { get; }
        IPirateCharacterComponent CharacterComponent { get; }
        IPirateShipComponent ShipComponent { get; }
        IPirateWinComponent WinComponent { get; }

        /// <summary>
        /// Tier reward values are passed as text, keyed by integer tier.
        /// </summary>
        void SetTierRewardValue(int tier, string value);

        void AddMapPieceView(IPirateMapPieceView mapPiece, Vector2D worldPosition);

        /// <summary>
        /// Reaches an individual selectable item component by its integer index.
        /// </summary>
        IPirateItemSelectionComponent GetItemByIndex(int index);
    }
}
