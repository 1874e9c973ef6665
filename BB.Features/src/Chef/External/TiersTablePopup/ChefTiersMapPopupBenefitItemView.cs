/*
 * Renders one benefit row inside a tier's benefits table. The constructor finds the icon state
 * holder and the text node by id. SetData then switches the icon state using the benefit's map
 * icon id and writes the benefit's description.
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

namespace BB.Features.Chef.External.TiersTablePopup
{
    internal class ChefTiersMapPopupBenefitItemView : UiControl, IDataView<ChefTierBenefitModel>
    {
        private readonly IControlComponentHolder _itemTypeStates;
        private readonly AbstractTextRendererNode _benefitText;

        public IReadOnlyList<GameComponent> Views { get; }

        /// <summary>
        /// The size is read from the root node's current bounding rectangle each time, not stored.
        /// </summary>
        public Size ItemSize => _rootNode.BoundingRect.Size();

        public ChefTiersMapPopupBenefitItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            Views = new[] { rootNode };
            _itemTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_type");
            _benefitText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_cell");
        }

        public void SetData(ChefTierBenefitModel model, int tag = 0)
        {
            // An icon id of 3 selects the state named type_3.
            _itemTypeStates.ToState($"type_{model.MapIconId}");
            _benefitText.SetText(model.Description);
        }
    }
}
