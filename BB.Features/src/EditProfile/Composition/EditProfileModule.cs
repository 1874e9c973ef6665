/*
 * Registers the edit-profile feature in the container: commands, the views factory, the path
 * resolver, analytics, and each popup controller together with its view interface. View types are
 * registered ExternallyOwned, so whoever resolves them is responsible for disposing them; the
 * birthday controller, for example, disposes its popup in OnStop. The avatar and country popups
 * also register scroll components, template views and data model factories. The first-time flow
 * registers a tooltip, an initial-profile popup and controller, and a login suggestion controller
 * along with the factory that creates it.
 */
using BB.Features.Composition.Infra;

#region Usings

using BB.Features.EditProfile.Avatar;
using BB.Features.EditProfile.Avatar.Views;
using BB.Features.EditProfile.Birthday;
using BB.Features.EditProfile.Birthday.Views;
using BB.Features.EditProfile.Country;
using BB.Features.EditProfile.Country.Views;
using BB.Features.EditProfile.Email;
using BB.Features.EditProfile.Email.Views;
using BB.Features.EditProfile.FirstTimeUserExperience;
using BB.Features.EditProfile.FirstTimeUserExperience.Views;
using BB.Features.EditProfile.Gender;
using BB.Features.EditProfile.Gender.Views;
using BB.Features.EditProfile.Name;
using BB.Features.EditProfile.Name.Views;
using BB.Features.EditProfile.Analytics;
using BB.Features.EditProfile.Views;
using BB.Features.FeaturedSystem.Controller;
using Ioc;

#endregion

namespace BB.Features.EditProfile.Composition
{
    internal class EditProfileModule : ICompositionModule
    {
	    public void Load(ContainerBuilder container)
        {
            // These shared services are used by every popup below: the command that opens the main
            // profile popup, the factory that builds the views, and the resolver for view paths.
            container.Register<IOpenEditProfilePopupCommand, OpenEditProfilePopupCommand>();
            container.Register<IEditProfileViewsFactory, EditProfileViewsFactory>();
            container.Register<IEditProfilePathResolver, EditProfilePathResolver>();

            container.RegisterController<EditProfilePopupController>();
            container.Register<IEditProfilePopup, EditProfilePopup>().ExternallyOwned();

            container.RegisterController<EditNamePopupController>();
            container.Register<IEditNamePopup, EditNamePopup>().ExternallyOwned();

            container.RegisterController<EditBirthdayPopupController>();
            container.Register<IEditBirthdayPopup, EditBirthdayPopup>().ExternallyOwned();

            container.Register<IEditGenderPopup, EditGenderPopup>().ExternallyOwned();
            container.RegisterController<EditGenderPopupController>();

            // The avatar popup's grid needs a scroll component, a template view for each cell, and
            // a factory that builds the data model the cells bind to.
            container.RegisterController<EditAvatarPopupController>();
            container.Register<IEditAvatarPopup, EditAvatarPopup>().ExternallyOwned();
            container.Register<ISelectAvatarScrollComponent, SelectAvatarScrollComponent>();
            container.Register<ISelectAvatarTemplateView, SelectAvatarTemplateView>().ExternallyOwned();
            container.Register<ISelectAvatarDataModelFactory, SelectAvatarDataModelFactory>();

            // The country selection registers the same group of types; here the scroll component
            // is also ExternallyOwned, and EditCountryPopup disposes it itself.
            container.RegisterController<EditCountryPopupController>();
            container.Register<IEditCountryPopup, EditCountryPopup>().ExternallyOwned();
            container.Register<ISelectCountryScrollComponent, SelectCountryScrollComponent>().ExternallyOwned();
            container.Register<ISelectCountryTemplateView, SelectCountryTemplateView>().ExternallyOwned();
            container.Register<ISelectCountryDataModelFactory, SelectCountryDataModelFactory>();

            // These types drive the initial profile flow: a tooltip with its command, the popup
            // and controller, and the flow command.
            container.Register<IShowNiceToMeetYouTooltipCommand, ShowNiceToMeetYouTooltipCommand>();
            container.Register<INiceToMeetYouTooltip, NiceToMeetYouTooltip>().ExternallyOwned();
            container.Register<ISetInitialProfilePopup, SetInitialProfilePopup>().ExternallyOwned();
            container.Register<ISetInitialProfileFlowCommand, SetInitialProfileFlowCommand>();
            container.RegisterController<SetInitialProfilePopupController>();
            // This registers LoginSuggestionFeatureControllerFactory as an
            // IFeatureControllerFactory, next to the controller it creates.
            container.Register<IFeatureControllerFactory, LoginSuggestionFeatureControllerFactory>();
            container.RegisterController<LoginSuggestionFeatureController>();

            container.Register<IEditEmailPopup, EditEmailPopup>().ExternallyOwned();
            container.Register<IEmailVerificationPopup, EmailVerificationPopup>().ExternallyOwned();
            container.RegisterController<EditEmailPopupController>();
            container.RegisterController<EmailVerificationPopupController>();

            // Analytics is a single registration shared by the edit-profile controllers, such as
            // the birthday controller's impression event.
            container.Register<IEditProfileAnalytics, EditProfileAnalytics>();
        }
    }
}
