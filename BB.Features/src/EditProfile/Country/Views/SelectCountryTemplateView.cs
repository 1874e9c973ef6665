/*
 * Renders one country cell: it swaps in a flag view for the country, shows its name, and mirrors
 * the model's checked and selected states through observer callbacks. Setting data makes this view
 * the model's observer, which immediately applies the current states to the check icon and the
 * frame button. A click on the frame button is forwarded to the bound model, which raises its
 * Clicked event.
 */
using BB.Assets;
using BB.Features.EditProfile.Country.Models;
using BB.Features.Inventory.UserInfo.Country;
using BB.Features.User.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Collections.Generic;

namespace BB.Features.EditProfile.Country.Views
{
    internal class SelectCountryTemplateView : UiControl, ISelectCountryTemplateView
    {
		private readonly ContainerNode _framePlaceholder;
		private readonly IControlComponentHolder _checkIconStates;
		private readonly AbstractButtonNode _frameButton;
		private readonly IFlagViewFactory _flagViewFactory;
		private readonly AbstractTextRendererNode _textNode;
		private readonly IReadOnlyList<AbstractNode> _views;

		private SelectCountryViewModel _viewModel;
		private ContainerNode _flagView;

		public IReadOnlyList<GameComponent> Views => _views;
		
		public Size ItemSize => _rootNode.BoundingRect.Size();

		public SelectCountryTemplateView(ContainerNode rootNode, IFlagViewFactory flagViewFactory, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
			_framePlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("placeholder_frame");
			_checkIconStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("check_icon");
			_frameButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("frame_button");
			_textNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_country");

			_flagViewFactory = flagViewFactory;
			
			// The layers extracted from the root node are what the Views property exposes to the
			// table.
			_rootNode.ExtractLayersForScrollItem(out _views);
			_frameButton.Clicked += OnClicked;
        }

		/// <summary>
		/// Order matters: the flag is replaced first, and assigning Observer then pushes the
		/// model's checked and selected states to the icon and button before the model is stored.
		/// </summary>
		public void SetData(SelectCountryViewModel model, int tag = 0)
		{
			OnModelChanged(model);

			_textNode.TextRenderer.Text = model.Country.Name;
			model.Observer = this;
			_viewModel = model;
		}

		public void OnCheckedChanged(bool isChecked)
		{
			_checkIconStates.ToState(isChecked ? "check" : "default");
		}

		public void OnSelectedChanged(bool isSelected)
		{
			_frameButton.ToState(isSelected ? "selected" : "up");
		}

		private void OnClicked()
		{
			// Clicks are forwarded to whichever model was bound last, since cells can be rebound
			// to different models.
			_viewModel.RaiseClicked();
		}

		private void OnModelChanged(SelectCountryViewModel model)
		{
			// Any previous flag is removed and disposed first, so a reused cell never holds two
			// flags.
			if (_flagView != null)
				_framePlaceholder.RemoveChild(_flagView, ComponentRemoveMode.Dispose);

			_flagView = _flagViewFactory.Create(model.Country.Flag);
			_framePlaceholder.AddChild(_flagView);
		}
    }
}
