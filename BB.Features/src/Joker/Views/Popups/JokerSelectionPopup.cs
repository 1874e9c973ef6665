/*
 * Hosts the item pages table inside a popup. The table view is built by an injected factory on the
 * pages node and is owned by the popup. Grid size and item lists pass straight through to the
 * table. Pressing exchange deactivates the button, hides the page buttons and fades the music if
 * it was started. The popup then closes once the items and the popup have both animated out.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Joker.Views.Items;
using BB.Features.Joker.Views.Items.Data;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Joker.Views.Popups
{
    internal class JokerSelectionPopup : Popup<Unit>, IJokerSelectionPopup
    {
        private readonly IJokerItemsTableView _tableView;
        private readonly IControlComponentHolder _popupControl;
        private readonly IControlComponentHolder _musicControl;
        private readonly ButtonNode _exchangeButton;

        /// <summary>
        /// Remembers whether music was started, so the exchange click fades it out only in that
        /// case.
        /// </summary>
        private bool _playMusic = false;

        public JokerSelectionPopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
            System.Func<ContainerNode, IHierarchicContentManager, IJokerItemsTableView> itemsTableViewFactory) :
            base(rootNode, contentManager)
        {
            _tableView = itemsTableViewFactory(rootNode.FindById<ContainerNode>("pages"), contentManager);
            AddOwnership(_tableView);

            _popupControl = rootNode.FindById<IControlComponentHolder>("popup");
            _musicControl = rootNode.FindById<IControlComponentHolder>("music");
            _exchangeButton = rootNode.FindById<ButtonNode>("trade_btn");
            _exchangeButton.Clicked += ExchangeButtonOnClicked;

            IgnoreBackButton();
        }

        public int ItemsPerRow => _tableView.ItemsPerRow;
        public int ItemsPerColumn => _tableView.ItemsPerColumn;
        
        public void SetItems(JokerItemsListViewModel items)
        {
            _tableView.SetItems(items);
        }

        public void ToggleExchangeButton(bool isActive)
        {
            _exchangeButton.ToState(isActive ? "up" : "default");
        }

        public void ToggleMusic(bool play)
        {
            _playMusic = play;
            
            // Passing false records the flag but leaves the music state unchanged.
            if (_playMusic)
            {
                _musicControl.ToState("play");
            }
        }

        private async void ExchangeButtonOnClicked()
        {
            ToggleExchangeButton(false);
            _tableView.BlockControls();

            if (_playMusic)
            {
                _musicControl.ToState("fade_out");
            }

            // The items and the popup animate out in parallel, and closing waits for both.
            await Task.WhenAll(
                _tableView.HideItemsAsync(),
                _popupControl.ToStateAsync("hide")
            );

            DoClose(Unit.Nothing);
        }
    }
}
