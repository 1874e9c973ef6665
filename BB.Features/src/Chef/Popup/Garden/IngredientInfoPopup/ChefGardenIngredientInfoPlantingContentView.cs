/*
 * Displays one seed's planting page inside the garden ingredient popup and lets the player plant
 * that seed from it. The factory creates these views as rows of a scrolling table, and each row is
 * filled through SetData. SetData keeps the view model, points the remote image node at the
 * ingredient path, and hands the dish table, seed and ingredient to the base class. When the
 * button is clicked it raises a seed, which is forwarded to the stored view model's DoPlant.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using Monosyne;
    using Monosyne.Components;
    using Monosyne.MVC;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using BB;
    using BB.Assets;
    using BB.Assets.Download;
    using BB.Features.Chef.Popup.Common.Components;
    using BB.Features.Resources.Remote;
    using BB.Features.Utils;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.UI.ModelView;
    using BB.Utils;
    using System;
    using System.Collections.Generic;

    internal class ChefGardenIngredientInfoPlantingContentView : ChefGardenIngredientInfoContentViewBase, IChefGardenIngredientInfoContentView, IDataView<ChefGardenIngredientInfoPlantingContentViewModel>, IScrollItem
    {
        private readonly IControlComponentHolder _button;
        private readonly RemoteResourceNode<RemoteResourceContentView> _ingredient;
        private ChefGardenIngredientInfoPlantingContentViewModel _model;

        public ChefGardenIngredientInfoPlantingContentView(
            ContainerNode rootNode,
            Monosyne.Content.IHierarchicContentManager contentManager,
            Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory,
            IRemoteResourceLoader loader,
            IPopupKeyboardSettings keyboardSettings) : base(
            rootNode,
            contentManager,
            signatureComponentFactory,
            keyboardSettings)
        {
            // The whole root node is the single view this row exposes to the table.
            Views = new[] { rootNode };

            _button = rootNode.FindByIdAndVerify<IControlComponentHolder>(id: "btn");

            // The handler reads _model only when a click happens, so it reaches whichever view
            // model the latest SetData stored.
            ButtonClicked += seed => _model.DoPlant(seed);

            var ingrPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>(id: "ingr_plc");
            // The image node copies the placeholder's bounding rectangle once, here, before being
            // added as the placeholder's child.
            _ingredient = new RemoteResourceNode<RemoteResourceContentView>(ingrPlaceholder.Game, loader)
            {
                BoundingRect = ingrPlaceholder.BoundingRect
            };

            ingrPlaceholder.AddChild(_ingredient);
        }

        public IReadOnlyList<GameComponent> Views { get; }

        /// <summary>
        /// The row size reported to the scroll table comes from the base class's content bounds.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();

        public void SetData(
            ChefGardenIngredientInfoPlantingContentViewModel viewModel,
            int tag = default)
        {
            _model = viewModel;

            _ingredient.Path = viewModel.IngredientPath;

            SetupInternal(
                viewModel.DishesTableModel,
                viewModel.Seed,
                viewModel.Ingredient);

            // View-only rows move the button to its disabled state, and this is the only case in
            // which SetData changes the button.
            if (viewModel.IsViewOnly)
            {
                _button.ToState(state: "disabled");
            }
        }
    }
}
