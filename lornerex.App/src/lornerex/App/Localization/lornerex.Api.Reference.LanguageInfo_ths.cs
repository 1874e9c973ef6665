/*
 * Language entry with a code and a name, both empty by default.
 */
namespace lornerex.App.Localization;

[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
public class bbLocLanguage
{
	public string Code { get; set; } = "";
	public string Name { get; set; }	= "";
}
