using System;
using BB.Assets;
using BB.Features.Pvp.Duel.Layout;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    /// <summary>
    /// Represents PvpBingo button represented as a view.
    /// </summary>
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Views.IPvpBingoButtonView" />
    internal class PvpBingoButtonView : UiControl, IPvpBingoButtonView
    {
        private readonly IControlComponentHolder _blockingOverlayStates;
        private readonly IControlComponentHolder _buttonStates;

        /// <summary>
        /// Set only through ForceBlockEvents, which also sets Content.BlockEvents; while set it stops
        /// UnblockEvents from clearing it.
        /// </summary>
        private bool _isForceBlocked;

        /// <inheritdoc />
        public event Action Clicked = () => { };

        /// <summary>
        /// Initializes a new instance of the <see cref="PvpBingoButtonView"/> class.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        /// <param name="bingoButtonViewHolder">The bingo button view holder.</param>
        /// <param name="contentManager">The content manager.</param>
        public PvpBingoButtonView(ContainerNode rootNode, IPvpDuelViewHolder<IPvpBingoButtonView> bingoButtonViewHolder, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Registers this instance with the holder before any node lookup, so the holder gets
            // the view even if a later lookup throws.
            bingoButtonViewHolder.SetView(this);

            var button = rootNode.FindByIdAndVerify<AbstractButtonNode>("bingo_btn");
            button.Clicked += () => Clicked();

            // The overlay states sit on the same "bingo_btn" node as the clickable button, while
            // the alert states live on the separate "bingo_btn_states" node.
            _blockingOverlayStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo_btn");
            _buttonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo_btn_states");
        }

        /// <inheritdoc />
        public void BlockEvents() => Content.BlockEvents = true;

        /// <inheritdoc />
        public void UnblockEvents()
        {
            // While the force block is set, unblocking is ignored, so events stay blocked until
            // ForceBlockEvents(false) clears the flag and unblocks them.
            if (_isForceBlocked)
            {
                return;
            }

            Content.BlockEvents = false;
        }

        /// <inheritdoc />
        public void ForceBlockEvents(bool isBlocked) => Content.BlockEvents = _isForceBlocked = isBlocked;

        /// <inheritdoc />
        public void ShowBingoAlert() => _buttonStates.ToState("bingo_alert");

        /// <inheritdoc />
        public void ShowBlockingOverlay() => _blockingOverlayStates.ToState("inactive");

        /// <inheritdoc />
        public void HideBlockingOverlay() => _blockingOverlayStates.ToState("up");
    }
}
