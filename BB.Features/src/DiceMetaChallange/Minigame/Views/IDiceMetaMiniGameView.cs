/*
 * Main view of the minigame: a cancellable content view that yields Unit and can animate itself in
 * and out through IClickerMiniGameAnimatedView. It exposes the components and nodes that game
 * logic drives. Tiles are addressed by index, and there are placeholders for rewards, dice and the
 * hole. Toggles cover the push arrow, edge shadows, darkening and the top buttons.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.Features.DiceMetaChallange.Minigame.Views.Components;
using BB.Features.DiceMetaChallange.Minigame.Views.Components.TiersBar;
using BB.Features.DiceMetaChallange.Minigame.Views.Components.TiersBar.Components;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    internal interface IDiceMetaMiniGameView : IContentViewWithResult<Unit>, ICancallable, IClickerMiniGameAnimatedView
    {
        /// <summary>
        /// MiniGameShowed is a plain Action event, so its handlers are not awaited.
        /// </summary>
        event Action MiniGameShowed;
        IFramePulse FramePulse { get; }
        int TilesCount { get; }
        IPoisonProgressComponent PoisonProgressComponent { get; }
        ITierProgressComponent TierProgressComponent { get; }

        ITiersBarComponent TiersBarComponent { get; }

        ITierCompletePopupComponent TierCompletePopupComponent { get; }
        
        ButtonNode CloseButton { get; }
        ButtonNode HelpButton { get; }
        IRollButtonComponent RollButtonComponent { get; }
        ITimerViewComponent TimerViewComponent { get; }
        IJackpotTooltipView JackpotTooltipView { get; }
        IJackpotBannerView JackpotBannerView { get; }
        IPinView PinView { get; }
        ContainerNode ThrowableDicesRoot { get; }
        /// <summary>
        /// Visible is the only settable property here.
        /// </summary>
        bool Visible { get; set; }
        ContainerNode OutOfDicePlaceholder { get; }
        AbstractNode DiceContainerPlaceholder { get; }

        /// <summary>
        /// Completes on a roll button click; the stop token can end the wait.
        /// </summary>
        Task WaitForRollButtonClickAsync(CancellationToken stopToken);
        ControlNode GetTile(int index);
        ContainerNode GetRewardsPlaceholder();
        ContainerNode GetRewardsCentralPlaceholder();
        void AddPin(IPinView pin, ControlNode tile);
        /// <summary>
        /// The reward placeholder is resolved per IAnimReward view, not per tile.
        /// </summary>
        ControlNode GetRewardPlaceholder(IAnimReward rewardView);
        void ShowPushArrow();
        void HidePushArrow();
        /// <summary>
        /// Takes a tile node, such as one from GetTile, rather than an index.
        /// </summary>
        void SetTileState(ControlNode tile, TileViewMod mod);
        PinViewDirection GetPinDirectionByTileIndex(int index);
        bool IsTileHaveDirection(int index);
        ControlNode GetHolePlaceholder();
        /// <summary>
        /// PlayRewardsHole and StopRewardsHole form a pair of synchronous toggles for the hole.
        /// </summary>
        void PlayRewardsHole();
        void PlayButtonBlink();

        void StopRewardsHole();
        AbstractNode GetThrowStartPoint();
        /// <summary>
        /// Takes a zero-based dice number and the total count, so for three dice the numbers passed
        /// are 0, 1 and 2, each with a total of 3.
        /// </summary>
        AbstractNode GetThrowFinalPoint(int zeroBasedDiceNumber, int totalDicesCount);
        void ShowEdgeShadows();
        void HideEdgeShadows();
        void ShowSpecialBoxIcon(int tileIndex);
        /// <summary>
        /// Returns several placeholders for a doubled reward as a read-only list.
        /// </summary>
        IReadOnlyList<AbstractNode> GetDoubleRewardPlaceholders();
        void EnableTopButtons();
        void DisableTopButtons();
        void ShowDarkenLayer();
        void HideDarkenLayer();
    }
}
