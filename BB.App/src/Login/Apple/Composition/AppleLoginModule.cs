/*
 * Registers the Apple login services. The sign-in command is bound to the main-thread environment.
 * A single token storage registration is exposed both as refresh token storage and as a user
 * settings initializer, together with the dialog configurator and the settings provider.
 */
using Ioc;

using BB.Features.User.Inventory;
using BB.Features.Composition.Infra;

using BB.App.Utils.BrowserDialogs;

namespace BB.App.Login.Apple.Composition
{
    public class AppleLoginModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container
                .Register<IBrowserDialogConfigurator, FullScreenBrowserDialogConfigurator>();

            container.Register<IAppleSignInCommand, AppleSignInCommand>()
                .WithCoreThreadEnvironment(Environment.Threads.Main);

            container
                .Register<AppleRefreshTokenStorage>()
                .As<IAppleRefreshTokenStorage>()
                .As<IUserSettingsInitializer>();

            container
                .Register<IAppleSettingsProvider, AppleSettingsProvider>();
        }
    }
}
