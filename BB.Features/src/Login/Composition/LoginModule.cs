/*
 * Registers the login feature with the container builder in a single Load call. The two popups are
 * registered as content views and the link-mode popup controller as a controller. The remaining
 * services are interface-to-implementation pairs, so the link-or-login command gets its converter
 * and event aggregators from the container. In the same way, the info provider gets the session
 * and existing-account provider it reads.
 */
using Ioc;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.LinkAccount;
using BB.Features.Communication.Authentication.Model;
using Core.Http;
using BB.Commands;
using BB.Features.Session;
using ContentSystem;
using BB.Assets;
using BB.Environment;
using BB.Features.Composition.Infra;
using BB.Features.Login.Common;
using BB.SocialNetwork;
using Monosyne.Http;

using Monosyne.Content;


using BB.Controllers;
using BB.Features.Composition;
using BB.Features.Login.Views;
using ContentSystem.Scenes;

using Monosyne.Scene.V3;

// Anchor: usings_end //

namespace BB.Features.Login.Composition
{
    public class LoginModule : ICompositionModule
    {
        public void Load( ContainerBuilder builder )
        {
            // Catalog
            builder.RegisterContentView<ILoginForbiddenForNonVipUserPopup, LoginForbiddenForNonVipUserPopup>();
            builder.RegisterContentView<ILoginModePopup, LoginModePopup>();
            
            //Command
            builder.Register<IShowLoginForbiddenForNonVipUserPopupCommand, ShowLoginForbiddenForNonVipUserPopupCommand>();
            builder.Register<INonVipUserRedirectUriProvider, NonVipUserRedirectUriProvider>();

            builder.Register<ILoginResourcesPathResolver, LoginResourcesPathResolver>();
            
            builder.RegisterForDecorating<IAppleSignInSettings, AppleSignInSettings>();
            // ExternallyOwned keeps the container from disposing this popup, so whoever resolves
            // it is responsible for disposing it.
            builder.Register<ILinkSuccessPopup, LinkSuccessPopup>().ExternallyOwned();
            builder.Register<ILoginViewSettings, LoginViewSettings>();
            builder.Register<ILoginInfoProvider, LoginInfoProvider>();
            
            builder.RegisterController<LinkModePopupController>();
            builder.Register<ILinkOrLoginCommand, LinkOrLoginCommand>();
            
            builder.Register<ILoginModeConverter, LoginModeConverter>();
        }
        
    }
}
