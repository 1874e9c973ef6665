/*
 * Hosts a horizontally scrolling table of country cells inside the "frames_cont" placeholder and
 * tracks which cell is selected. The previous and next buttons scroll by four columns, and after
 * each scroll, and after a new data model is set, their states are recomputed from the table's
 * offset and sizes. Setting a data model subscribes to every item's click and picks the
 * pre-selected item. A click moves the selection and raises Selected.
 */
using System;
using BB.Features.EditProfile.Country.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Components;

namespace BB.Features.EditProfile.Country.Views
{
    internal class SelectCountryScrollComponent : ISelectCountryScrollComponent
    {
	    /// <summary>
	    /// Each page step moves four columns, and the scroll behaviour is given a window width of
	    /// four columns as well.
	    /// </summary>
	    private const int ColumnsPerClick = 4;

		private readonly ContainerNode _placeholder;
	    private readonly TableNode _tableNode;
	    private readonly AbstractButtonNode _previousButton;
	    private readonly AbstractButtonNode _nextButton;
	    private readonly FixedWindowScrollBehaviour _scrollBehavior;
	    public SelectCountryViewModel SelectedCountry
	    {
		    get; private set;
	    }
	    public event Action Selected = () => { };

	    public SelectCountryScrollComponent(ContainerNode content, IDataViewBinding binding)
	    {
		    _placeholder = content.FindById<ContainerNode>("frames_cont").VerifyElementNotNull("frames_cont");
		    _tableNode = new TableNode(content.Game, null);
		    _tableNode.Binding = binding;
			// Column width and row height come from the "frame_cont" node's bounds, so the layout
			// follows the template's frame size.
			var itemSize = content.FindById<AbstractNode>("frame_cont").VerifyElementNotNull("frame_cont").BoundingRect;
			_tableNode.DefaultColumnWidth = itemSize.Width;
		    _tableNode.DefaultRowHeight = itemSize.Height;

		    _scrollBehavior = new FixedWindowScrollBehaviour(ScrollMode.Horizontal, 
				_tableNode.DefaultColumnWidth * ColumnsPerClick, _tableNode.FramePulse);
		    _scrollBehavior.ScrollFinished += OnScrollFinished;

		    _tableNode.ScrollBehaviour = _scrollBehavior;
		    _tableNode.ViewportSize = new Size(_placeholder.BoundingRect.Width, _placeholder.BoundingRect.Height);

		    _placeholder.AddChild(_tableNode);

		    _previousButton = content.FindById<AbstractButtonNode>("prev_btn").VerifyElementNotNull("prev_btn");
		    _previousButton.Clicked += () => _scrollBehavior.ScrollTo(_tableNode.ContentOffset.X - _tableNode.DefaultColumnWidth * ColumnsPerClick);

			_nextButton = content.FindById<AbstractButtonNode>("next_btn").VerifyElementNotNull("next_btn");
		    _nextButton.Clicked += () => _scrollBehavior.ScrollTo(_tableNode.ContentOffset.X + _tableNode.DefaultColumnWidth * ColumnsPerClick);
	    }

	    public void SetDataModel(SelectCountryDataModel dataModel)
	    {
			// The selection starts as an empty model with no country, so SelectedCountry is never
			// null; it is replaced if some item is already marked Selected.
			SelectedCountry = new SelectCountryViewModel();

		    foreach (var v in dataModel.Items)
		    {
			    v.Clicked += OnClicked;
			    if (v.Selected)
			    {
				    SelectedCountry = v;
			    }
		    }

		    _tableNode.DataModel = dataModel;

		    // This runs manually here so the arrow buttons match the new content before any scroll
		    // has happened.
		    OnScrollFinished();
	    }

	    public void Dispose()
	    {
		    _placeholder.RemoveChild(_tableNode, ComponentRemoveMode.Dispose);
	    }

	    private void OnScrollFinished()
	    {
		    SetUpState(_nextButton, CanShowNext());
		    SetUpState(_previousButton, CanShowPrevious());
	    }

	    private bool CanShowNext()
	    {
		    // Example: with 100-wide columns, a 400-wide viewport and 1000-wide content, an offset
		    // of 600 reaches the end, since 1000 is not less than 1000, and the next button is
		    // disabled.
		    return _tableNode.ContentOffset.X + _tableNode.ViewportSize.Width < _tableNode.ContentSize.Width;
	    }

	    private bool CanShowPrevious()
	    {
		    return _tableNode.ContentOffset.X > 0;
	    }

	    private void OnClicked(SelectCountryViewModel model)
	    {
			// Clearing the old selection first keeps at most one cell marked selected; when the
			// placeholder model was the selection, clearing it has no visible effect.
			SelectedCountry.Selected = false;
			model.Selected = true;
			SelectedCountry = model;
			Selected();
	    }

		private static void SetUpState(IControlComponentHolder control, bool active)
		{
			control.ToState(active ? "up" : "disabled");
		}
	}
}
