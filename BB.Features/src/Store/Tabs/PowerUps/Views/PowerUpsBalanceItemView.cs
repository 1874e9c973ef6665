/*
 * One power-up row in the balance tile. It shows the name, icon and amount from a
 * StorePowerUpsModel, plays the "+N" fly animation, and forwards button clicks together with its
 * tooltip placeholder and model. SetData must be called before UpdateAmountView or a click, since
 * both read the model it stores.
 */
using System;
using BB.Assets;
using BB.Features.Store.Tabs.PowerUps.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Store.Tabs.PowerUps.Views
{
    public class PowerUpsBalanceItemView : UiControl, IPowerUpsBalanceItemView
    {
        /// <summary>
        /// Starting with an empty handler lets OnClicked raise the event without a null check.
        /// </summary>
        public event Action<ContainerNode, StorePowerUpsModel> Clicked = (a, b) => { };
        
        private readonly AbstractTextRendererNode _amountTextNode;
        private readonly IControlComponentHolder _rootNodeStates;
        private readonly AbstractTextRendererNode _addAmountTextNode;
        private readonly AbstractTextRendererNode _nameTextNode;
        private readonly ContainerNode _iconPh;
        private readonly AbstractButtonNode _button;
        private readonly ContainerNode _toolTipPlaceholder;
        private StorePowerUpsModel _storePowerUpsModel;

        public StorePowerUpsModel Model => _storePowerUpsModel;

        public PowerUpsBalanceItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The same "button" node is looked up twice: here as a state holder for the fly
            // animation, and below as the clickable button.
            _rootNodeStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("button");
            _amountTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_amount");
            _addAmountTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_add_amount");
            _nameTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_text");
            _iconPh = _rootNode.FindByIdAndVerify<ContainerNode>("mc_placeholder");
            _toolTipPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("tooltip_placeholder");
            _button = _rootNode.FindByIdAndVerify<AbstractButtonNode>("button");
            _button.Clicked += OnClicked;
        }

        public void SetData(StorePowerUpsModel storePowerUpsModel, IContentView powerUpIcon)
        {
            _storePowerUpsModel = storePowerUpsModel;
            _nameTextNode.SetText(_storePowerUpsModel.Name);
            _iconPh.AddWithScaling(powerUpIcon, StretchMode.None);
            UpdateAmount(_storePowerUpsModel.Amount);
        }

        /// <summary>
        /// Only switches to the "fly" state and sets the "+amount" label. The displayed total is
        /// changed separately by UpdateAmountView.
        /// </summary>
        public void PlayEnrollmentAnim(int amount)
        {
            _rootNodeStates.ToState("fly");
            _addAmountTextNode.SetText("+" + amount);
        }

        public void UpdateAmountView(int amount)
        {
            // Adds to the stored model's Amount and shows the new total. For example, Amount 3
            // with UpdateAmountView(2) becomes 5 and the label reads "5". The model is mutated in
            // place, so any other holder of the same model sees 5 as well.
            _storePowerUpsModel.Amount += amount;
            UpdateAmount(_storePowerUpsModel.Amount);
        }

        protected override void OnDispose()
        {
            // Unhooks the click handler that the constructor attached.
            _button.Clicked -= OnClicked;
        }

        private void UpdateAmount(int amount)
        {
            _amountTextNode.SetText(amount.ToString());
        }

        private void OnClicked()
        {
            // The placeholder is passed so a listener can anchor a tooltip to this row.
            Clicked(_toolTipPlaceholder, _storePowerUpsModel);
        }
    }
}
