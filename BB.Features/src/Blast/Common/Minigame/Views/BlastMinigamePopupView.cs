/*
 * Builds the minigame's main board popup from a loaded scene node. The constructor looks up the
 * required child nodes by id and wraps each indexed "item_" node in a cell component through the
 * supplied factory. It then exposes the cells, HUD, tooltip, sound player and fly-animation anchor
 * nodes to whatever drives the popup. Cell clicks are re-raised through CellClicked, and
 * PopupShowed fires once the base popup has handled showing. SetupBoard resets every cell before
 * applying new data, and EnableUi/DisableUi switch input for the whole board container at once.
 */
using BB.Features.SaveUpGame.Common.Hud;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Utils;
using BB.Features.Common.Extension;
using BB.Features.Blast.Common.Minigame.Components;
using BB.Features.Blast.Common.Models;
using BB.Features.Blast.Common.Minigame.Sounds;
using BB.Assets;
using BB.Features.Views.Components;

namespace BB.Features.Blast.Common.Minigame.Views
{
    internal class BlastMinigamePopupView : Popup<Unit>, IBlastMinigamePopupView
    {
        private readonly ContainerNode _cellBoardContainer;
        private readonly IControlComponentHolder _backgroundStates;
        /// <summary>
        /// Keyed by the index each "item_" node was found under. SetupBoard looks cells up here by
        /// a model's OverridenIndex, so an index with no matching node makes the dictionary indexer
        /// throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, ICellComponent> _cellComponents;


        public BlastMinigamePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager,
            Func<ContainerNode, int, ICellComponent> cellComponentFactory,
            Func<ContainerNode, IBlastSoundPlayer> soundPlayerFactory,
            Func<ContainerNode, ISaveUpHudComponent> hudComponentFactory)
            : base(rootNode, contentManager)
        {
            _cellBoardContainer = _rootNode.FindByIdAndVerify<ContainerNode>("items_cont");
            _backgroundStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("bg_states");
            // The factory gets both the node and its index, and the component is stored under that
            // same key; for example, the node found under index 3 becomes the component at key 3.
            _cellComponents = BB.UI.ModelView.ContainerNodeExtensions.FindIndexed<ContainerNode>(_cellBoardContainer, "item_").VerifyElementsNotNullOrEmpty("item_").ToDictionary(
             kvp => kvp.Key,
             kvp => cellComponentFactory(kvp.Value, kvp.Key));
            this.FramePulse = rootNode.GetFramePulse();
            this.SoundPlayer = soundPlayerFactory.Invoke(_rootNode);
            var balanceTooltipContainer = _rootNode.FindByIdAndVerify<ContainerNode>("balance_tooltip");
            OutOfBalanceTooltip = new TooltipComponent(inputManager, balanceTooltipContainer, _rootNode.FindByIdAndVerify<IControlComponentHolder>("balance_tooltip"));
            this.AddOwnership(OutOfBalanceTooltip);
            HudComponent = hudComponentFactory(rootNode);
            EventRewardsNode = _rootNode.FindByIdAndVerify<AbstractNode>("btn_map");
            RoundRewardsNode = _rootNode.FindByIdAndVerify<AbstractNode>("central_panel");
            ExtraPicksNode = _rootNode.FindByIdAndVerify<AbstractNode>("currency_panel");
            FlyContainerNode = _rootNode.FindByIdAndVerify<ContainerNode>("currency_holder_ph");
            ExtraPickFlyTargetNode = _rootNode.FindByIdAndVerify<AbstractNode>("currency_fly_target_ph");

            // Each lambda captures its own component, so a click reports exactly the cell that was
            // clicked. The subscriptions are made once, here, for every cell.
            _cellComponents.Values.ForEach(c => c.Clicked += () => CellClicked(c));

            var closeButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close");
            HandleCloseButton(closeButton);
        }

        /// <summary>
        /// Starting with empty handlers lets OnShowed and the click forwarding raise these events
        /// without a null check.
        /// </summary>
        public event Action PopupShowed = () => { };

        public event Action<ICellComponent> CellClicked = c => { };

        public IFramePulse FramePulse { get; }

        public IReadOnlyCollection<ICellComponent> Cells { get { return _cellComponents.Values; } }

        public IBlastSoundPlayer SoundPlayer { get; }

        public ITooltipComponent OutOfBalanceTooltip { get; }

        public ISaveUpHudComponent HudComponent { get; }

        public AbstractNode RoundRewardsNode { get; }

        public AbstractNode EventRewardsNode { get; }

        public AbstractNode ExtraPicksNode { get; }
        public ContainerNode FlyContainerNode { get; }
        public AbstractNode ExtraPickFlyTargetNode { get; }


        public void SetupBoard(IReadOnlyList<BlastCellDataModel> cellsData)
        {
            // Every cell is reset first, so cells missing from cellsData don't keep state from an
            // earlier board. Only the cells listed in the data are then set up.
            _cellComponents.Values.ForEach(cc => cc.Reset());
            cellsData.ForEach(cellModel => _cellComponents[cellModel.OverridenIndex].Setup(cellModel));
        }

        public void EnableUi()
        {
            // BlockEvents is set on the board container rather than on each cell, so all cells are
            // blocked or unblocked together.
            _cellBoardContainer.BlockEvents = false;
        }

        public void DisableUi()
        {
            _cellBoardContainer.BlockEvents = true;
        }

        public void SetBoardBackground(string themeName)
        {
            // The state name comes from the theme; for example, theme "forest" selects
            // "bg_forest". Each theme passed here therefore needs a matching state in bg_states.
            _backgroundStates.ToState("bg_" + themeName);
        }

        /// <summary>
        /// Delegates to the HUD so callers can get the currency panel animation without reaching
        /// into the HUD.
        /// </summary>
        public AbstractAction GetCurrencyPanelAction()
        {
            return HudComponent.GetCurrencyPanelAction();
        }

        protected override void OnShowed()
        {
            // PopupShowed is raised only after the base show handling has run.
            base.OnShowed();
            PopupShowed();
        }
    }
}
