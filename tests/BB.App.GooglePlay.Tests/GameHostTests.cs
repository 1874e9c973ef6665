using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace BB.App.GooglePlay.Tests
{
    public class GameHostTests
    {
        /// <summary>
        /// How long the host lets the engine tick the game (its first argument): the window in which the game must reach
        /// the login or the lobby. The start to the lobby takes about 3 s on a free machine but about 20 s with the whole
        /// suite on 2 busy cores, where 15 s ended the guest's run before AuthScopeController.
        /// </summary>
        private const string HostSeconds = "60";

        /// <summary>
        /// The host example as the README starts it: the launcher activity starts the game on the engine stand-in against
        /// the server stand-in, and the game runs from its splash through the configuration, the initialization, the age
        /// gate and the loading screen to the login, where a new player is asked how to log in, and loads the static data.
        /// </summary>
        [Fact]
        public async Task The_host_example_runs_the_game_from_its_splash_through_configuration_age_gate_and_loading_to_the_login()
        {
            var (text, exitCode) = await RunHostAsync(HostSeconds);
            Assert.True(exitCode == 0, text);

            // The controllers the game started, in their order, as the host printed them.
            var started = Regex.Matches(text, "Starting '(\\w+)'").Select(m => m.Groups[1].Value).ToList();
            var expected = new[] { "RootController", "ConfigurationController", "InitializeController", "AgeGateController", "LoadingViewController", "LoginController" };
            var positions = expected.Select(name => started.IndexOf(name)).ToArray();
            Assert.True(positions.All(p => p >= 0) && positions.SequenceEqual(positions.OrderBy(p => p)), string.Join(", ", started));
            Assert.True(text.IndexOf("First splash frame drawn", StringComparison.Ordinal) is var splash && splash >= 0
                && splash < text.IndexOf("Starting 'ConfigurationController'", StringComparison.Ordinal), "no splash before the configuration");

            // The static data the server answered is loaded (LoadStaticDataCommand) beside the login.
            Assert.Contains("Task 'LoadStaticDataAsync' completed", text);

            // What the game asked the server stand-in for on its way: the configuration, the assets map, the static data.
            Assert.Contains("server: GET /mobile_assets/Prod.yml", text);
            Assert.Contains("server: GET /assets/versions/4.66.1/720/resources.bin", text);
            Assert.Contains("server: GET /api/staticData", text);
        }

        /// <summary>
        /// The host example for a returning guest: the game logs in as the guest at once, through the authentication
        /// API and the server stand-in, opens the signed-in ("Authenticated") scope with the login's data, updates it with
        /// the game session, starts the pre-auth scope's and the signed-in scope's controllers and opens the lobby: the
        /// HUD with the map (its sections from the account's map) and the top and side panels; the host then ends the game
        /// and exits normally.
        /// </summary>
        [Fact]
        public async Task The_host_example_logs_a_returning_guest_in_and_opens_the_lobby()
        {
            var (text, exitCode) = await RunHostAsync(HostSeconds + " guest");
            Assert.True(exitCode == 0, text);

            Assert.Contains("Last login type: `Guest`", text);
            Assert.Contains("Task 'OpenAuthScopeAsync' completed", text);
            Assert.Contains("Task 'UpdateAuthScopeAsync' completed", text);
            var started = Regex.Matches(text, "Starting '(\\w+)'").Select(m => m.Groups[1].Value).ToList();
            var expected = new[] { "PreAuthScopeController", "AuthScopeController", "HudController", "MapPanelController", "TopPanelController", "MenuPanelController", "MapSectionsController" };
            var positions = expected.Select(name => started.IndexOf(name)).ToArray();
            Assert.True(positions.All(p => p >= 0) && positions.SequenceEqual(positions.OrderBy(p => p)), string.Join(", ", started));
            Assert.Contains("Task 'CreateHudControllerAsync' completed", text);
        }

        /// <summary>
        /// Runs the host example as the README starts it, with the given arguments, until it ends (or, given a text to wait
        /// for, until its output shows that text, when the host is ended); its output and exit code.
        /// </summary>
        private static async Task<(string Text, int ExitCode)> RunHostAsync(string arguments, string until = null)
        {
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "All.slnx")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }

            var start = new ProcessStartInfo("dotnet", "run --no-build --project examples/GameHost " + arguments)
            {
                WorkingDirectory = root, RedirectStandardOutput = true, RedirectStandardError = true
            };
            using var process = new Process { StartInfo = start };
            var text = new System.Text.StringBuilder();
            DataReceivedEventHandler received = (_, e) => { lock (text) text.AppendLine(e.Data); };
            process.OutputDataReceived += received;
            process.ErrorDataReceived += received;
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            string Text() { lock (text) return text.ToString(); }
            var deadline = DateTime.UtcNow.AddSeconds(180);
            while (!process.HasExited && DateTime.UtcNow < deadline && (until == null || !Text().Contains(until)))
                await Task.Delay(100);
            if (!process.HasExited && until != null)
                process.Kill(true);
            Assert.True(process.WaitForExit(10_000), "the host did not end");
            process.WaitForExit();
            return (Text(), process.ExitCode);
        }
    }
}
