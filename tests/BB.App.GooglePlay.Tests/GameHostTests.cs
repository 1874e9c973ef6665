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
        /// The host example as the README starts it: the launcher activity starts the game on the engine stand-in against
        /// the server stand-in, and the game runs from its splash through the configuration, the initialization, the age
        /// gate and the loading screen to the login, where a new player is asked how to log in, and loads the static data.
        /// </summary>
        [Fact]
        public async Task The_host_example_runs_the_game_from_its_splash_through_configuration_age_gate_and_loading_to_the_login()
        {
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "All.slnx")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }

            var start = new ProcessStartInfo("dotnet", "run --no-build --project examples/GameHost 15")
            {
                WorkingDirectory = root, RedirectStandardOutput = true, RedirectStandardError = true
            };
            using var process = Process.Start(start);
            var output = process.StandardOutput.ReadToEndAsync();
            var errors = process.StandardError.ReadToEndAsync();
            Assert.True(process.WaitForExit(180_000), "the host did not end");
            var text = await output + await errors;
            Assert.True(process.ExitCode == 0, text);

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
    }
}
