/*
 * Composes the VIP chat module with its feature flag on, and with an empty config and error
 * handler borrowed from TournamentsTests.Answers. The chat is initialized in the Authenticated
 * scope, and the unread-messages badge is built through the factory the container provides. The
 * indication controller is then attached to a bare root with that badge. With no unread messages,
 * the badge's amount node must end up hidden.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.FeatureFlags;
using BB.Features.VipChat.Composition;
using BB.Features.VipChat.Infrastructure;
using BB.Features.VipChat.Views;
using DynamicConfig;
using Ioc;
using Ioc.Autofac;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Xunit;
using static BB.Features.Tests.TournamentsTests;

namespace BB.Features.Tests
{
    public class VipChatTests
    {
        [Fact]
        public void With_no_unread_messages_the_vip_chat_buttons_badge_stays_hidden()
        {
            var game = new AgeGateTests.TestGame();
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new VipChatModule().Load(builder);
                // The chat is switched on for this player.
                builder.RegisterInstance(Answers.Of<IFeatureFlagsFacade>(("IsFeatureEnabled", true)));
                // Every config member answers with an empty value: null for reference types and
                // the default for value types.
                builder.RegisterInstance(Answers.Of<IDynamicConfig>());
                builder.RegisterInstance(Answers.Of<IErrorHandler>());
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.Build();

                using (var session = container.OpenScope("Authenticated"))
                {
                    // As the signed-in scope's opening does; the side panel then shows the indication.
                    session.Resolve<IVipChatInitializer>().Initialize();
                    // Availability is asserted first, so a hidden badge cannot come from the chat
                    // being unavailable.
                    Assert.True(session.Resolve<IVipChatStateProvider>().IsAvailable);

                    // The menu button's badge, made as its view makes it from the button's amount node and text.
                    var amount = new ControlNode(game);
                    // The factory delegate is resolved from the scope, and its arguments are the
                    // amount node and a fresh text node.
                    var badge = session.Resolve<Func<IControlComponentHolder, AbstractTextRendererNode, IVipChatUnreadMessagesComponent>>()(
                        amount, new TextRendererNode(game));
                    // The root is initialized and started before a child controller is added to
                    // it.
                    var panel = new AgeGateTests.Root();
                    panel.Initialize();
                    panel.Start();
                    session.Resolve<ICreateControllerCommand>().CreateAndAddController<VipChatMessagesIndicationController, VipChatMessagesIndicationController.Parameters>(
                        panel, new VipChatMessagesIndicationController.Parameters(badge));

                    // Visible is read right after the controller is added, without any ticking of
                    // the game.
                    Assert.False(amount.Visible);
                }
            }
        }
    }
}
