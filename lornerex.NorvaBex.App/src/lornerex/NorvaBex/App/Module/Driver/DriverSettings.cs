using lornerex.App;

namespace lornerex.NorvaBex.App.Module.Driver;

/// <summary>Settings of the driver screens.</summary>
internal static class Settings
{
  /// <summary>The last choice of the document dialog's transfer tick.</summary>
  internal static readonly bbSetting<bool> Driver_Document_Transfer = new("Driver:Document_Transfer", false, "Driver:Document_Transfer:Description");
}
