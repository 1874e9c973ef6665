using lornerex.NorvaBex.API.Interface;
using ShellCore;

namespace lornerex.NorvaBex.App;

/// <summary>The logged-in API, token and dashboard as the GUI2 dialogs read them (held by <see cref="AppState"/>).</summary>
internal static class bbMain
{
  internal static API_WELMERIO_INTERFACE Api => AppState.Api;

  internal static string Token => AppState.AccessToken;

  internal static DashBoard Home => AppState.Dashboard;
}
