/*
 * Shows one dish card in the ingredient info popup. The constructor binds named child nodes to
 * indicators once, and SetData copies a view model's image path, name, remaining amount and cooked
 * and locked flags into them. The node's layers are pulled out for scroll-item rendering and
 * exposed through Views, and ItemSize gives the card's size from its content bounds. The handle
 * returned by that extraction is kept and released in OnDispose before the base teardown runs.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace BB.Features.Chef.Popup.IngredientInfoPopup
{
    internal class ChefDishIngredientInfoPopupView : UiControl, IChefDishIngredientInfoPopupView
    {
        private readonly IReadOnlyList<AbstractNode> _layers;
        private readonly IDisposable _layersDisposable;
        private readonly ImageIndicator _image;
        private readonly IControlComponentHolder _wasCooked;
        private readonly IControlComponentHolder _lockedControl;
        private readonly AmountIndicator _required;
        private readonly TextIndicator _dishName;

        public ChefDishIngredientInfoPopupView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager, [NotNull] IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager)
        {
            _image = new ImageIndicator(rootNode, "dish_plc", remoteResourceLoader);
            _required = new AmountIndicator(rootNode, "tf_required");
            _dishName = new TextIndicator(rootNode, "tf_dish");
            _wasCooked = rootNode.FindById<IControlComponentHolder>("ready_cont");
            _lockedControl = rootNode.FindById<IControlComponentHolder>("locked_cont");
            // The extraction returns the layer list through the out parameter and a handle that is
            // held until OnDispose.
            _layersDisposable = rootNode.ExtractLayersForScrollItem(out _layers);
        }

        #region IChefDishIngredientInfoPopupView

        public IReadOnlyList<GameComponent> Views => _layers;

        public Size ItemSize => Content.BoundingRect.Size();

        #endregion

        #region IDataView

        /// <summary>
        /// Each call overwrites every indicator, so a reused card shows only the latest model's
        /// values.
        /// </summary>
        public void SetData(ChefDishIngredientInfoPopupViewModel model, int tag = 0)
        {
            _image.SetPath(model.ImagePath);
            // The two flags drive separate state changes, so a dish can show as cooked and locked
            // at the same time.
            HandleVisibility(_wasCooked, model.WasCooked);
            HandleVisibility(_lockedControl, model.IsLocked);
            _required.SetValue(model.RestAmountToCook);
            _dishName.SetText(model.Name);
        }

        #endregion

        protected override void OnDispose()
        {
            _layersDisposable.Dispose();
            base.OnDispose();
        }

        private static void HandleVisibility(IControlComponentHolder control, bool visible)
        {
            // True switches the holder to its "show" state and false to "hide".
            control.ToStateSafe(visible ? "show" : "hide");
        }

    }
}
