/*
 * Generic base for dish table cells, binding the fields every dish has and serving as a scroll
 * item. SetData writes the order number, resets the upper text to its "empty" state and picks a
 * bound state from the item's position; ShowUpperText and HideUpperText switch that text
 * afterwards. The scroll-facing members report the cell's size and its horizontal position,
 * including the offset of the "item_shift" bar.
 */
using System.Collections.Generic;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Views
{
    internal class ChefSpecialDishViewBase<TViewModel> : BB.Assets.UiControl, IDataView<TViewModel>, IScrollItem,
        IChefSpecialDishView
        where TViewModel : ChefSpecialDishViewModelBase
    {
        private readonly TextRendererNode _dishNumberText;
        private readonly ProgressBarNode _scrollProgress;
        private readonly IControlComponentHolder _upperTextStates;
        private readonly IControlComponentHolder _boundStates;

        public ChefSpecialDishViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode,
            contentManager)
        {
            // The root node is the cell's only view.
            Views = new[] { rootNode };
            _dishNumberText = rootNode.FindByIdAndVerify<TextRendererNode>("dish_num");
            _scrollProgress = rootNode.FindByIdAndVerify<ProgressBarNode>("item_shift");
            _upperTextStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("upper_text");
            _boundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bounds");
        }

        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize => Content.BoundingRect.Size();
        /// <summary>
        /// Adds the progress bar's own X offset to the content's X, so the reported position
        /// follows that inner shift.
        /// </summary>
        public float PositionX => Content.TransformModel.PositionX + _scrollProgress.TransformModel.PositionX;

        public virtual void SetData(TViewModel model, int tag = 0)
        {
            _dishNumberText.SetText(model.OrderId.ToString());
            _upperTextStates.ToState("empty");
            UpdateBounds(model);
        }

        /// <summary>
        /// The percent is narrowed from double to float and stored as given as the bar's numeric
        /// value.
        /// </summary>
        public void SetScrollProgress(double progressPercent) => _scrollProgress.Numeric.Value = (float)progressPercent;

        public void ShowUpperText(bool animate) =>
            _upperTextStates.ToState(animate ? "anim" : "show");

        public void HideUpperText() => _upperTextStates.ToState("hide");

        /// <summary>
        /// First wins over last: a one-dish list, where both flags are true, gets "first", and only
        /// middle items get "default".
        /// </summary>
        private void UpdateBounds(TViewModel model)
        {
            if (model.IsFirstItem)
            {
                _boundStates.ToState("first");
            }
            else if (model.IsLastItem)
            {
                _boundStates.ToState("last");
            }
            else
            {
                _boundStates.ToState("default");
            }
        }
    }
}
