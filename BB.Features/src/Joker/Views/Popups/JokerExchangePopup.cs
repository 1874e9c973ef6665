/*
 * Shows the exchange result for one chosen item. SetSelectedItem fills every item placeholder and
 * selected-item placeholder with a new exchange item view and sets every title text. AnimateAsync
 * plays the show state, and ShowControls picks the button layout. Pressing collect plays the hide
 * state, then closes the popup with whether the share checkbox was checked.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Joker.Views.Items;
using BB.Features.Joker.Views.Items.Data;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Joker.Views.Popups
{
    internal class JokerExchangePopup : Popup<bool>, IJokerExchangePopup
    {
        private readonly IJokerItemViewsFactory _itemViewsFactory;
        private readonly IControlComponentHolder _animationControl;
        private readonly IControlComponentHolder _buttonControl;

        private readonly IEnumerable<AbstractTextRendererNode> _itemTitles;
        private readonly CheckBoxNode _shareCheckbox;

        public JokerExchangePopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IJokerItemViewsFactory itemViewsFactory) : base(rootNode, contentManager)
        {
            _itemViewsFactory = itemViewsFactory;
            _animationControl = rootNode.FindById<IControlComponentHolder>("exchange_popup");
            _buttonControl = rootNode.FindById<IControlComponentHolder>("collect_share_cont");
            _itemTitles = rootNode.FindAllById<AbstractTextRendererNode>("tf_item_title");

            rootNode.FindById<ButtonNode>("btn_collect").Clicked += CollectButtonOnClicked;
            _shareCheckbox = rootNode.FindById<CheckBoxNode>("cb_share");

            IgnoreBackButton();
        }

        public void SetSelectedItem(JokerItemViewModel item, string title)
        {
            foreach (var placeholder in Content.FindAllById<ContainerNode>("item_placeholder"))
            {
                // A separate view is created for each placeholder and is given that placeholder's
                // bounding size.
                var view = _itemViewsFactory.CreateExchangeItem(placeholder.BoundingRect.Size());
                view.SetData(item);
                placeholder.AddChild(view);
            }

            foreach (var placeholder in Content.FindAllById<ContainerNode>("item_selected_placeholder"))
            {
                var view = _itemViewsFactory.CreateExchangeItem(placeholder.BoundingRect.Size());
                view.SetData(item);
                placeholder.AddChild(view);
            }

            _itemTitles.ForEach(t => t.ChangeText(title));
        }

        public Task AnimateAsync()
        {
            return _animationControl.ToStateAsync("show");
        }

        public void ShowControls(bool canShare)
        {
            // The state name chooses between the collect_share layout and the collect-only layout.
            _buttonControl.ToState(canShare ? "collect_share" : "collect");
        }

        private async void CollectButtonOnClicked()
        {
            // Closing waits for the hide animation, so the result is delivered only after the
            // popup has animated out.
            await _animationControl.ToStateAsync("hide");
            // The result is true when the share checkbox is checked at the moment of closing.
            DoClose(_shareCheckbox.Checked);
        }
    }
}
