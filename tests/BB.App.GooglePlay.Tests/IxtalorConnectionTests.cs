/*
 * Composes the game's Ixtalor room connection from the real container modules and checks that a
 * NucleusClient built on it connects to a loopback message node. AppModules supply the settings
 * and the keyed connection, and XplatIxtalorModule supplies the transport factory. The test adds
 * only a dynamic config, an error handler and device info. The connect task is started first, the
 * node then accepts the room subscription, and only after that is the connect awaited with a 20
 * second limit.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Composition;
using BB.Device;
using BB.Features.ErrorHandling;
using Ioc;
using Ioc.Autofac;
using IXTALOR;
using IXTALOR.Authorization;
using IXTALOR.Nucleus;
using IXTALOR.Nucleus.Endpoint;
using IXTALOR.Tests;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.App.GooglePlay.Tests
{
    public class IxtalorConnectionTests
    {
        /// <summary>
        /// A room's connection as the game composes it: the Ixtalor module's settings and connection (AppModules) over the
        /// transport factory the Android platform's XplatIxtalorModule registers, to a message node on this machine.
        /// </summary>
        [Fact]
        public async Task The_games_transport_factory_connects_the_room_client_with_the_games_settings()
        {
            using var node = new LoopbackNode();
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                foreach (var module in new AppModules().Modules)
                {
                    module.Load(builder);
                }

                new XplatIxtalorModule().Load(builder);
                // A YAML document parsed from memory supplies only the ixtalor section. No other
                // config keys are present for the composed modules to read.
                builder.RegisterInstance(global::DynamicConfig.DynamicConfigFactory.CreateConfig(new DynamicConfigTokenizer.YML.YmlDynamicConfigTokenizer(),
                    new MemoryStream(Encoding.UTF8.GetBytes("ixtalor:\n  web_socket_receive_cancellation_delay_ms: 500\n")))).As<global::DynamicConfig.IDynamicConfig>();
                builder.RegisterInstance(Answers.Of<IErrorHandler>());
                builder.RegisterInstance(Answers.Of<IDeviceInfo>());
                builder.Build();

                // The connection is passed as a lambda, so the keyed IConnection is resolved when
                // the client asks for one, not when the client is constructed.
                using var client = new NucleusClient(() => container.ResolveKeyed<IConnection<Message<string>>>(IxtalorModuleHelper.IxtalorKey),
                    container.Resolve<IxtalorClientSettings>(), new AuthorizationService(() => new HttpClient(), container.Resolve<IDtoFormatter>()), null, null);
                // Connect is not awaited yet, because the node still has to accept the room
                // subscription. Awaiting here would wait on a handshake the node has not answered.
                var connecting = client.Connect(new DefaultConnectionEndpoint(node.BaseUrl + "/node", "tok", null, "/game/room-1", "/auth"), CancellationToken.None);
                await node.AcceptStomp("/game/room-1");
                await connecting.WaitAsync(TimeSpan.FromSeconds(20));

                Assert.True(client.IsConnected);
            }
        }
    }
}
