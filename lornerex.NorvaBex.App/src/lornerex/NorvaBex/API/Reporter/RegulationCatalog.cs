using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API.Reporter;

/// <summary>
/// The regulations the session's API offers (loaded with the session), looked up by name, and the
/// texts the screens show for a regulation: its description, or its name where the catalog does
/// not know it. The session's instance is ShellCore.SessionRegulationCatalog (AppState.Session).
/// </summary>
internal class RegulationCatalog
{
	private RegulationInfo[] regulations = Array.Empty<RegulationInfo>();

	public static RegulationCatalog GetInstance() => ShellCore.AppState.Session;

	public async Task LoadAsync(API_WELMERIO_INTERFACE api, string token)
	{
		var response = await api.RegulationsLoad(new API_RegulationsLoad_Request { Token = token });
		regulations = response.Regulations ?? Array.Empty<RegulationInfo>();
	}

	public RegulationInfo Find(string name) => regulations.FirstOrDefault(r => r.Name == name);

	/// <summary>The group's default regulation (the catalog marks it as the country default).</summary>
	public RegulationInfo DefaultFor(RegulationGroup group) => regulations.FirstOrDefault(r => r.Group == group && r.IsCountryDefault);

	public string GetCaption(RegulationInfo c) => string.IsNullOrEmpty(c?.Description) ? c?.Name ?? "" : c.Description;

	public string GetText(DriverRegulation c) => Find(c.RegulationName) is RegulationInfo info ? GetCaption(info) : c.RegulationName;
}
