/*
 * One-way tooltip that describes a single power-up. The constructor looks up the name, description
 * and icon placeholder nodes by id and sets the tooltip to force accept on hide and to ignore
 * touches for hiding. SetTooltipData fills these nodes from a store model and replaces any earlier
 * icon view. ShowingTask completes when the tooltip is hidden.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PowerUps;
using BB.Features.PowerUps.Views;
using BB.Features.Store.Tabs.PowerUps.Models;
using BB.MonosyneExt;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.UI;

namespace BB.Features.Store.Tabs.PowerUps.Views
{
    public class PowerUpsBalanceTooltipView : OneWayTooltip, IPowerUpsBalanceTooltipView
    {
        private readonly IPowerUpViewsFactory _powerUpViewsFactory;
        
        private readonly AbstractTextRendererNode _nameText;
        private readonly AbstractTextRendererNode _descriptionText;
        private readonly ContainerNode _iconPlaceholder;

        /// <summary>
        /// Completed in OnHide; calling SetResult on an already completed source throws, so this
        /// instance supports a single hide.
        /// </summary>
        private readonly TaskCompletionSource<Unit> _showingTcs;

        /// <summary>
        /// Owned by this tooltip: each SetTooltipData call removes the previous icon view from the
        /// placeholder and disposes it.
        /// </summary>
        private IContentView _currentIconView;

        public PowerUpsBalanceTooltipView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager, IPowerUpViewsFactory powerUpViewsFactory)
            : base(rootNode, contentManager, inputManager)
        {
            _powerUpViewsFactory = powerUpViewsFactory;
            
            _nameText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_powerups_name");
            _descriptionText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_powerups_description");
            _iconPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("powerups_icon_ph");

            ForceAcceptOnHide = true;
            HideOnTouchSettings = TooltipTouchType.None;

            _showingTcs = new TaskCompletionSource<Unit>();
        }

        public Task ShowingTask => _showingTcs.Task;

        public void SetTooltipData(StorePowerUpsModel storePowerUpsModel)
        {
            if (_currentIconView != null)
            {
                _iconPlaceholder.RemoveChild(_currentIconView, Monosyne.Components.ComponentRemoveMode.Self);
                _currentIconView.Dispose();
            }

            var newIconView = _powerUpViewsFactory.CreateIconView(storePowerUpsModel.Type);
            // An icon whose bounds are empty takes the placeholder's bounds, so the scaling below
            // has a size to work with.
            if (newIconView.Content.BoundingRect.IsEmpty())
            {
                newIconView.Content.BoundingRect = _iconPlaceholder.BoundingRect;
            }

            // The icon is centred on the midpoint of the placeholder's bounds before it is added
            // with scaling.
            newIconView.Content.TransformModel.Position = _iconPlaceholder.BoundingRect.GetMidpoint();
            _currentIconView = newIconView;
            
            _iconPlaceholder.AddWithScaling(newIconView);

            _nameText.SetText(storePowerUpsModel.Name);
            _descriptionText.SetText(storePowerUpsModel.Description);
        }

        protected override Rectangle GetBoundingRect()
        {
            return _rootNode.BoundingRect;
        }

        protected override void OnHide()
        {
            // The task completes before the base hide logic runs.
            _showingTcs.SetResult(Unit.Nothing);
            base.OnHide();
        }
    }
}
