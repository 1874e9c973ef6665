/*
 * Drives the rename popup controller in a real container, loading the edit profile, user and
 * showing-behavior modules. The popup and its confirm tooltip are scripted, and a profile server
 * stub refuses names under three characters and records every save. The test waits until the
 * controller writes the current name into the popup. It then types a blank name and confirms,
 * which must show one length error and save nothing. Next it types a padded name and confirms, so
 * the controller finishes with the trimmed name and the server holds one save with the given
 * source. The second test checks that the avatar picker keeps every built-in avatar when the
 * current avatar is a url.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Composition;
using BB.Features.Communication.User;
using BB.Features.Communication.User.Dto;
using BB.Features.Communication.User.Model;
using BB.Features.EditProfile.Avatar;
using BB.Features.EditProfile.Composition;
using BB.Features.EditProfile.Name;
using BB.Features.EditProfile.Name.Views;
using BB.Features.EditProfile.Views;
using BB.Features.ErrorHandling;
using BB.Features.Resources;
using BB.Features.ResourceConfig;
using BB.Features.User;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Composition;
using BB.Features.User.Models;
using BB.UI.ShowingBehavior;
using BB.Utils;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;
using static BB.Features.Tests.TournamentsTests;

namespace BB.Features.Tests
{
    public class EditProfileTests
    {
        /// <summary>The confirm button's tooltip as the player meets it: a click runs the controller's validators, then confirms.</summary>
        private class ConfirmTooltip : IEditProfileConfirmationTooltipComponent
        {
            /// <summary>
            /// Validators in the order the controller added them.
            /// </summary>
            private readonly List<Func<Task<bool>>> _validators = new List<Func<Task<bool>>>();
            /// <summary>
            /// Neither event has a default delegate; the controller must subscribe to
            /// ClickConfirmed before a click can confirm.
            /// </summary>
            public event Action ClickConfirmed, ButtonHidden;
            public void AddPredicate(Func<bool> predicate) { }
            public void AddValidator(Func<Task<bool>> validator) => _validators.Add(validator);
            public void SetModificationsCount(int count) { }
            public void Dispose() { }

            /// <summary>
            /// Awaits each validator in order and returns at the first one that answers false, so
            /// confirmation follows only when all pass. With a blank name a validator answers
            /// false, so ClickConfirmed is never raised.
            /// </summary>
            public async Task ClickAsync()
            {
                foreach (var validator in _validators)
                    if (!await validator()) return;
                ClickConfirmed();
            }
        }

        /// <summary>The rename popup with the name the player has typed; its scene is not part of the game's code.</summary>
        private class NamePopup : Popup<string>, IEditNamePopup
        {
            public readonly ConfirmTooltip Tooltip = new ConfirmTooltip();
            public readonly List<string> Errors = new List<string>();
            /// <summary>
            /// The popup's current text: SetName writes it, GetName reads it, and the test
            /// overwrites it to simulate typing.
            /// </summary>
            public string Typed = "";

            public NamePopup(Game game) : base(new ContainerNode(game), null) { }

            public event Action Appeared, SetButtonClicked;
            public IEditProfileConfirmationTooltipComponent ConfirmationTooltipComponent => Tooltip;
            public void SetName(string name) => Typed = name;
            public void SetEditsCountLeft(int editsLeft) { }
            public string GetName() => Typed;
            /// <summary>
            /// CleanErrorContent empties the list, so it holds only the errors shown since the last
            /// clean.
            /// </summary>
            public void CleanErrorContent() => Errors.Clear();
            public void ShowMinLengthError(int minLength) => Errors.Add("min length " + minLength);
            public void SetNameMaxLength(int maxLength) { }
            public void ShowCleanSpeakError() => Errors.Add("clean speak");
            public void SetNameAsWatermark(string name) { }
            public void DisableSetButton() { }
        }

        /// <summary>The profile server: it refuses a name shorter than three letters and keeps what it is asked to save.</summary>
        private class ProfileServer : IUserProfileApi
        {
            public readonly List<SetUserProfileRequest> Saved = new List<SetUserProfileRequest>();

            /// <summary>
            /// Answers null, meaning accepted, for a customName of three or more characters.
            /// Otherwise it returns a 400 response with a length validator on customName. A
            /// two-character value is refused; an eleven-character one is accepted.
            /// </summary>
            public Task<UserProfileValidatorResponse> ValidateProfileAsync(UserProfileValidatorRequest value, int errorCode) =>
                Task.FromResult(((string)value.data["customName"]).Length >= 3 ? null : new UserProfileValidatorResponse {
                    code = 400, data = new UserProfileValidatorResponseData { customName = new List<FieldValidationResponse> { new FieldValidationResponse { validatorType = ValidatorTypes.Length } } }
                });

            public Task<SetUserProfileResponse> SetProfileDataAsync(SetUserProfileRequest value)
            {
                // Records every save and always answers with success.
                Saved.Add(value);
                return Task.FromResult(new SetUserProfileResponse(true));
            }

            /// <summary>
            /// Loading the profile and its config is not on this path.
            /// </summary>
            public Task<GetUserProfileConfigResponse> GetProfileConfigAsync() => throw new NotSupportedException();
            public Task<GetUserProfileResponse> GetProfileAsync(int errorCode) => throw new NotSupportedException();
        }

        [Fact]
        public async Task Rename_refuses_an_empty_name_and_saves_the_new_one_through_the_profile_api()
        {
            var game = new AgeGateTests.TestGame();
            var popup = new NamePopup(game);
            var server = new ProfileServer();

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new EditProfileModule().Load(builder);
                new UserModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                // An empty session, enough for the modules' registrations.
                builder.RegisterInstance(new GameSession());
                builder.RegisterInstance<IUserProfileApi>(server);
                builder.RegisterInstance(Answers.Of<IUserApi>());
                // The e-mail retry timeout it keeps is not on this path.
                builder.RegisterInstance(Answers.Of<IUserProfileSettings>());
                // Registered as externally owned, so disposing the container leaves the test's
                // popup alone.
                builder.RegisterInstance<IEditNamePopup>(popup).ExternallyOwned();
                builder.RegisterInstance(Answers.Of<IResourceConfigLoader>());
                builder.RegisterInstance(Answers.Of<IEventStream>());
                builder.RegisterInstance(Answers.Of<BB.Features.Analytics.GameInstrumentation.IGameInstrumentationFacade>());
                // Every call gives a new strategy builder whose collaborators are null.
                builder.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                builder.RegisterDelegate<ICreateResourceCommand>(c => new LevelUpTests.ContainerResources(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.Register<IShowPopupCommand, ShowPopupCommand>();
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.Build();

                // The controller runs in the signed-in scope, as it does in the game.
                using (var authenticated = container.OpenScope("Authenticated"))
                {
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                        authenticated.Resolve<IShowingBehaviorManager>());
                    // The root is built with the canvas and view context and started, so it can
                    // act as the parent of the rename controller.
                    var root = authenticated.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();
                    // The parameters carry the starting name, the default name restrictions, 2,
                    // false and "passport"; the last one comes back as the saved request's source.
                    var running = authenticated.Resolve<ICreateControllerCommand>().CreateAndAddControllerAsync<EditNamePopupController, EditNamePopupController.Parameters, string>(
                        root, new EditNamePopupController.Parameters("Alexandrina", NameRestrictionsConfig.Default, 2, false, "passport"), viewContext: viewContext);

                    // Ticks the test game until the given condition holds.
                    Task TickUntilAsync(Func<bool> done) => AgeGateTests.TickUntil(game, done);

                    // Typing starts only after the controller has written the starting name into
                    // the popup.
                    await TickUntilAsync(() => popup.Typed == "Alexandrina");
                    // Two spaces: a name with no letters.
                    popup.Typed = "  ";
                    await popup.Tooltip.ClickAsync();
                    // The click shows exactly one error, the minimum length of 3, and stops before
                    // confirming.
                    Assert.Equal(new[] { "min length 3" }, popup.Errors);
                    // The refused name never reaches the save call.
                    Assert.Empty(server.Saved);

                    // Padding on both sides; the result below is the name without it.
                    popup.Typed = " Bingo Queen ";
                    await popup.Tooltip.ClickAsync();
                    // Confirming starts the save, and the controller finishes asynchronously, so
                    // the game is ticked until its task completes.
                    await TickUntilAsync(() => running.IsCompleted);

                    Assert.True(running.IsCompleted);
                    var result = await running;
                    // The operation result must be completed and carry the trimmed name.
                    Assert.True(result.IsCompleted);
                    Assert.Equal("Bingo Queen", result.Result);
                }
            }

            // Exactly one save, made after the refusal, with the trimmed name under customName and
            // the source given in the parameters.
            var saved = Assert.Single(server.Saved);
            Assert.Equal("Bingo Queen", saved.entity["customName"]);
            Assert.Equal("passport", saved.source);
        }

        [Fact]
        public void An_avatar_not_among_the_built_in_ones_leaves_a_cell_for_every_built_in_avatar()
        {
            // Five built-in avatars with ids "1" to "5".
            var builtIn = new[] { "1", "2", "3", "4", "5" }.Select(id => new UserAvatarModel(UserAvatarType.Embedded, id)).ToList();
            // A url avatar, which is not among the built-in ones.
            var current = new UserAvatarModel(UserAvatarType.Url, "https://example.com/me.png");

            var model = new SelectAvatarDataModelFactory(new GameSession()).Create(2, 3, current, builtIn);

            // The model's embedded items must list every built-in id, in the same order, so none
            // is dropped to make room for the current url avatar.
            Assert.Equal(builtIn.Select(a => a.Id), model.Items.Where(i => i.Avatar.Type == UserAvatarType.Embedded).Select(i => i.Avatar.Id));
        }
    }
}
