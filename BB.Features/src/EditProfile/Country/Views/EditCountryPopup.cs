/*
 * Implements the country selection popup: it binds a scroll component of country cells, and its
 * set button reports the selected country through SetClicked. The set button's state follows the
 * selection, so it is refreshed whenever a data model is set and whenever a new country is picked.
 * Appeared fires when the popup is shown, and the scroll component is disposed together with the
 * popup.
 */
using System;
using BB.Assets;
using BB.Features.EditProfile.Country.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;

namespace BB.Features.EditProfile.Country.Views
{
    internal class EditCountryPopup : Popup<User.Models.CountryModel>, IEditCountryPopup
    {
	    private readonly ISelectCountryScrollComponent _selectCountryComponent;
	    private readonly AbstractButtonNode _setButton;

	    public event Action Appeared = () => { };
	    public event Action<User.Models.CountryModel> SetClicked = a => { };
		
		public EditCountryPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IEditProfileViewsFactory viewsFactory, Func<ContainerNode, IDataViewBinding, ISelectCountryScrollComponent> componentFactory) : base(rootNode, contentManager)
	    {
		    _setButton = rootNode.FindById<AbstractButtonNode>("set_btn").VerifyElementNotNull("set_btn");
			HandleCloseButton(rootNode.FindById<AbstractButtonNode>("close_btn").VerifyElementNotNull("close_btn"));

			// Cells of type SelectCountryViewModel are rendered by SelectCountryTemplateView
			// instances, which the views factory creates.
			var binding = new TableNodeBindingBuilder()
				.Add<SelectCountryViewModel, SelectCountryTemplateView>(viewsFactory.CreateEditProfileCountryTemplateView, 10)
				.Build();

			_selectCountryComponent = componentFactory(rootNode, binding);
			_selectCountryComponent.Selected += OnSelected;

			_setButton.Clicked += OnClicked;
			// The Enter key is routed to the set button, so it follows the same handler and state
			// as a click.
			HandleEnterKey(_setButton);
	    }

	    public void SetDataModel(SelectCountryDataModel dataModel)
	    {
		    _selectCountryComponent.SetDataModel(dataModel);
		    UpdateSetButton();
	    }

	    protected override void OnShowed()
	    {
		    // Appeared is raised before the base handling runs.
		    Appeared();
		    base.OnShowed();
	    }

	    protected override void OnDispose()
	    {
		    _selectCountryComponent.Dispose();
		    base.OnDispose();
	    }

	    private void OnClicked()
	    {
		    SetClicked(_selectCountryComponent.SelectedCountry.Country);
	    }

	    private void OnSelected()
	    {
		    UpdateSetButton();
	    }

	    private void UpdateSetButton()
	    {
		    // The button is disabled while the selection is the checked entry or a placeholder
		    // with no country, which is the state before any cell is clicked; otherwise it is set
		    // to "up".
		    _setButton.ToState(_selectCountryComponent.SelectedCountry.IsChecked || _selectCountryComponent.SelectedCountry.Country == null 
			    ? "disabled" : "up");
	    }
    }
}
