namespace lornerex.NorvaBex.API.Interface;

public enum SettingScope
{
	/// <summary>
	/// User is zero, so a default-initialised scope means per-user.
	/// </summary>
	User = 0,
	Company = 1,

	// values used by the callers
	Application = 2,
	GLOBAL = 3,
}
