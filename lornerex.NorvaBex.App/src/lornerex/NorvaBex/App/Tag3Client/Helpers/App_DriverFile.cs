using lornerex.NorvaBex.API.Interface;
using ShellCore;

namespace lornerex.NorvaBex.App.Tag3Client.Helpers
{
    /// <summary>
    /// The drivers' data kept on the device for the Tag3 dialogs: the dashboard the screens share
    /// (<see cref="AppState.Dashboard"/>); unloaded, it is loaded again.
    /// </summary>
    internal class App_DriverFile
    {
        private static readonly App_DriverFile current = new();

        public static App_DriverFile Current() => current;

        /// <summary>The data is read again (<see cref="DriverCache.Invalidate"/>).</summary>
        public static void Unload() => DriverCache.Invalidate();

        /// <summary>Loads the dashboard when none is loaded yet.</summary>
        public async Task EnsureLoaded()
        {
            if (AppState.Dashboard != null || AppState.Api == null) return;
            var response = await AppState.Api.DashBoardLoad(new API_DashBoardLoad_Request { Token = AppState.AccessToken });
            if (response.Dashboard != null) AppState.Dashboard = response.Dashboard;
        }
    }
}
