/*
 * Checks the client's server communication against a real local HttpListener, and checks how two
 * DTOs are read from JSON and how the session update service's lock is released. The static-data
 * test composes the communication, static-data and Ruid modules with host stubs: a loaded YAML
 * config, a user agent, device facts, a game with a 1920×1080 view, and a thread guard. It then
 * checks the path, query and parsed body of a single served request. The other tests need no
 * container.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BB.DynamicConfig;
using BB.Features.Communication.StaticData;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
using Ioc;
using Ioc.Autofac;
using Xunit;

namespace BB.Features.Tests
{
    public class ServerApiTests
    {
        /// <summary>The host's loaded dynamic config (the platform loads it before the game composes).</summary>
        private class LoadedConfig : IUpdatableDynamicConfig
        {
            private readonly IDynamicConfig _config;
            public LoadedConfig(IDynamicConfig config) => _config = config;
            public bool IsInitialized => true;
            public IEnumerable<string> AllKeys => _config.AllKeys;
            public void Build(DynamicConfigOptions options) => _config.Build(options);
            public T Get<T>(string key) => _config.Get<T>(key);
            public TItem[] GetArrayOf<TItem>(string key) => _config.GetArrayOf<TItem>(key);
            public bool TryGet<T>(string key, out T value) => _config.TryGet(key, out value);
        }

        /// <summary>The platform's user agent.</summary>
        private class HostUserAgent : BB.Environment.IUserAgentProvider
        {
            public string UserAgent => "g18-test";
            public Task InitializeAsync() => Task.CompletedTask;
        }

        /// <summary>The platform's device facts.</summary>
        private class HostDevice : BB.Device.IDeviceInfo
        {
            /// <summary>
            /// Fixed device facts.
            /// </summary>
            public string ClientVersion => "3.1.0";
            public int Revision => 1;
            public string DeviceUniqueIdentifier => "device-1";
            public string OsName => "linux";
            public string LegacyOsName => "linux";
            public string DeviceName => "test";
            public string AssignedDeviceName => "test";
            public string IxtalorRuntimeName => "test";
            public string OsVersion => "1";
            public long TotalMemory => 0;
            public long MemoryUsage => 0;
            public long AvailableFreeSpace => 0;
            public string Carrier => "";
            public string SystemArchitecture => "x64";
            public double TimeZoneOffset => 0;
            public float DisplayXDpi => 160;
            public float DisplayYDpi => 160;
            public string[] PlatformConfigPrefixes => new string[0];
            public string ServerPlatformName => "android";
            public string ClientDeviceType => "phone";
            public string ApplicationType => "app";
            public BB.Device.ResourceFormat ResourceFormat => default;
            public BB.Device.ScreenLayoutType ScreenLayoutType => default;
        }

        private class TestGame : Monosyne.Game
        {
            public TestGame() : base(null)
            {
                // A game with a fixed 1920×1080 display view.
                GameView = new Monosyne.Platform.PlatformGameView(new Monosyne.Platform.DisplayMode(1920, 1080));
            }
        }

        private static int FreePort()
        {
            // Binding port 0 on loopback lets the OS pick a free port. The listener is stopped
            // again so the HttpListener can take that port.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        [Fact]
        public async Task Static_data_request_goes_through_the_api_pipeline_to_the_configured_server_and_its_answer_is_read_into_the_dto()
        {
            // HttpListener prefixes must end with "/", and the same URL is the base the client is
            // configured with.
            var baseUrl = $"http://127.0.0.1:{FreePort()}/";
            using (var server = new HttpListener())
            {
                server.Prefixes.Add(baseUrl);
                server.Start();
                // The single request is awaited before the client sends, so the listener is ready
                // for it.
                var answered = ServeOnceAsync(server, "{\"sig\":\"s1\",\"version\":\"42\",\"payload\":{}}");

                // The config supplies the base URL and a server version of v7; the request path is
                // built from that version.
                var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(), new MemoryStream(Encoding.UTF8.GetBytes(
                    $"stage_data:\n  base_url: \"{baseUrl}\"\n  server_version: v7\n  client_version_for_server: \"3.1\"\n")));

                using (IContainer container = new AutofacContainer())
                {
                    var builder = container.CreateBuilder();
                    new CommunicationModule().Load(builder);
                    new StaticDataApiModule().Load(builder);
                    // RuidModule is internal to the assembly, so it is loaded by type name.
                    LoadInternalModule(builder, "BB.Features.Ruid.Composition.RuidModule");
                    builder.RegisterInstance<IUpdatableDynamicConfig>(new LoadedConfig(config));
                    builder.RegisterInstance<global::EventStream.IEventStream>(
                        new global::EventStream.EventStream(null, null, new global::EventStream.EventStreamSettings(), null));
                    builder.RegisterInstance<BB.Environment.IUserAgentProvider>(new HostUserAgent());
                    builder.RegisterInstance<BB.Device.IDeviceInfo>(new HostDevice());
                    builder.RegisterInstance<Monosyne.Game>(new TestGame());
                    builder.RegisterInstance<BB.Utils.IThreadGuard>(new BB.Utils.ThreadGuard(new Monosyne.Threading.CurrentThreadEnvironment()));
                    builder.Build();

                    var api = container.Resolve<IStaticDataApi>();
                    // Bounds the call to 20 seconds, so a stuck pipeline fails the test instead of
                    // hanging it.
                    var response = await api.GetAsync("41").WaitAsync(TimeSpan.FromSeconds(20));

                    var request = await answered;
                    // The path is the configured server version followed by the static-data
                    // endpoint.
                    Assert.Equal("/v7/staticData", request.Url.AbsolutePath);
                    // The requested version "41" goes in the query string.
                    Assert.Equal("41", request.QueryString["version"]);
                    // The version and sig come from the served body, so the answer was read into
                    // the DTO.
                    Assert.Equal("42", response.GetResult().Data.version);
                    Assert.Equal("s1", response.GetResult().Data.sig);
                }
            }
        }

        [Fact]
        public void A_mini_game_bet_without_prizes_is_read_with_the_rest_of_the_answer()
        {
            // A null prizes array must not stop cost, the field after it, from being read.
            var data = Newtonsoft.Json.JsonConvert.DeserializeObject<BB.Features.Communication.Authentication.Dto.MiniGameDataDto>(
                "{\"bets\":[{\"bet_id\":1,\"prizes\":null,\"cost\":5}]}");

            Assert.Null(data.bets[0].prizes);
            Assert.Equal(5, data.bets[0].cost);
        }

        [Fact]
        public void A_component_id_sent_as_an_object_reads_as_0_and_the_fields_after_it_are_kept()
        {
            // An object where a number is expected must read as 0 without losing the fields after
            // it.
            var component = Newtonsoft.Json.JsonConvert.DeserializeObject<BB.Features.FeaturedSystem.Dto.ComponentDto>(
                "{\"feature_component_id\":{\"id\":3},\"feature_component_type_id\":5,\"name\":\"icon\"}");

            Assert.Equal(0ul, component.feature_component_id);
            Assert.Equal(5, component.feature_component_type_id);
            Assert.Equal("icon", component.name);
        }

        [Fact]
        public async Task A_lock_with_trigger_taken_before_the_update_loop_starts_is_given_back()
        {
            // The config stub answers 60 to every Get; every other dependency is null.
            var service = new BB.Features.Communication.SessionUpdateService(
                TournamentsTests.Answers.Of<IDynamicConfig>(("Get", 60)), null, null, null, null, null, null, null, null);

            (await service.LockThenTriggerAsync(BB.Features.Communication.User.CheckUpdatesTriggerSource.Lobby)).Dispose();

            (await service.LockAsync().WaitAsync(TimeSpan.FromSeconds(5))).Dispose();
        }

        /// <summary>The game loads its composition lists by type; modules internal to the assembly are loaded the same way.</summary>
        private static void LoadInternalModule(ContainerBuilder builder, string typeName)
        {
            // Passing true throws if the type name is not found.
            var type = typeof(CommunicationModule).Assembly.GetType(typeName, true);
            ((ICompositionModule)Activator.CreateInstance(type, true)).Load(builder);
        }

        private static async Task<HttpListenerRequest> ServeOnceAsync(HttpListener server, string body)
        {
            // Waits for exactly one request.
            var context = await server.GetContextAsync();
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = "application/json";
            // The content length is set before writing the body, so the client knows where the
            // answer ends.
            context.Response.ContentLength64 = bytes.Length;
            await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
            // Closing the response sends it; the request is returned so its URL and query can be
            // asserted.
            context.Response.Close();
            return context.Request;
        }
    }
}
