/*
 * Shows one tier as a column item: a tier badge whose state reflects the tier id and completion,
 * the comma-formatted points target, and a nested, vertically scrolling table of that tier's
 * benefits. The constructor builds the inner table inside the items container and attaches the
 * scroll bar. That table gets its binding only in WithBenefitItemPath, and the popup's factory
 * calls it right after creating each item, so each item is bound before SetData gives it a data
 * model. SetData also chooses a clipped or unclipped content state from the benefit count.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.External.TiersTablePopup
{
    internal class ChefTiersMapPopupScrollItemView : UiControl, IDataView<ChefTierItemViewModel>
    {
        /// <summary>
        /// Up to this many benefits show without clipping, and the benefit view entry is registered
        /// with this plus one, six, as its count.
        /// </summary>
        private const int MaxVisibleBenefitItems = 5;
        private readonly IUiFactory _uiFactory;
        private readonly IControlComponentHolder _tierTypeStates;
        private readonly AbstractTextRendererNode _tierPointsText;
        private readonly TableNode _tableNode;
        private readonly IControlComponentHolder _clipNodeStates;

        public IReadOnlyList<GameComponent> Views { get; }

        public Size ItemSize => _rootNode.BoundingRect.Size();

        public ChefTiersMapPopupScrollItemView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory) :
            base(rootNode, contentManager)
        {
            Views = new[] { rootNode };
            _uiFactory = uiFactory;
            _tierTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier_type");
            _clipNodeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("content_node");
            _tierPointsText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tier_pt");
            var tableContainer = rootNode.FindByIdAndVerify<ContainerNode>("items_container");
            _tableNode = new TableNode(Game) { BoundingRect = tableContainer.BoundingRect, DefaultRowResizeMode = ResizeMode.Unlimited};
            _tableNode.VerticalBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");

            tableContainer.AddChild(_tableNode);
        }

        public IScrollItem WithBenefitItemPath(string benefitItemPath)
        {
            var binding = new TableNodeBindingBuilder()
                .Add<ChefTierBenefitModel, ChefTiersMapPopupBenefitItemView>(
                    () => _uiFactory.Create<ChefTiersMapPopupBenefitItemView>(benefitItemPath), MaxVisibleBenefitItems + 1)
                .Build();

            _tableNode.Binding = binding;
            return this;
        }

        public void SetData(ChefTierItemViewModel model, int tag = 0)
        {
            // A tier 2 that is not yet completed selects tier_2_disabled, and a completed tier 2
            // selects tier_2.
            string disabledPostfix = model.IsCompleted ? string.Empty : "_disabled";
            _tierTypeStates.ToState($"tier_{model.TierId}{disabledPostfix}");
            _tierPointsText.SetText(model.TierPoints.ToCommaSeparatedString());
            _tableNode.DataModel = model.BenefitsTableDataModel;
            // Five benefits give no_clip, and six or more give clip.
            _clipNodeStates.ToState(model.BenefitsTableDataModel.RowsCount > MaxVisibleBenefitItems? "clip" : "no_clip");
        }
    }
}
