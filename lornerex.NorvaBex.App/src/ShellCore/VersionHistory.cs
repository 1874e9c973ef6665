/*
 * Holds the program's release list and localized release notes as static fields that other code
 * reads directly. Each bbVersionRelease pairs a key with a number, and the numbers run from 4 on
 * Release4 down to 1 on Release1. Each bbVersionText takes five arguments, passes High as its
 * priority, and uses its second argument to tie the note to a release. That second argument groups
 * the notes.
 */
using lornerex.App;
using lornerex.App.Localization;
using a;


namespace ShellCore;

internal static class VersionHistory
{
	public static bbVersionRelease Release4 = new bbVersionRelease(nj.쯛쮮(), 4L);
	public static bbVersionRelease Release3 = new bbVersionRelease(nj.쯛쯸(), 3L);
	public static bbVersionRelease Release2 = new bbVersionRelease(nj.쯛쮨(), 2L);
	public static bbVersionRelease Release1 = new bbVersionRelease(nj.쯛쮫(), 1L);

	/// <summary>
	/// Note1 to Note6 pass the same second argument as Release4's first argument, so they belong to
	/// that release.
	/// </summary>
	public static bbVersionText Note1 = new bbVersionText(nj.쯛쯼(), nj.쯛쮮(), nj.쯛쯻(), bbLocalizationPriority.High, nj.쯛쯑());

	public static bbVersionText Note2 = new bbVersionText(nj.쯛쯰(), nj.쯛쮮(), nj.쯛쮺(), bbLocalizationPriority.High, nj.쯛쯏());

	public static bbVersionText Note3 = new bbVersionText(nj.쯛쮗(), nj.쯛쮮(), nj.쯛쯞(), bbLocalizationPriority.High, nj.쯛쮄());


	public static bbVersionText Note4 = new bbVersionText(nj.쯛쯫(), nj.쯛쮮(), nj.쯛쮣(), bbLocalizationPriority.High, nj.쯛쯎());

	public static bbVersionText Note5 = new bbVersionText(nj.쯛쮻(), nj.쯛쮮(), nj.쯛쯀(), bbLocalizationPriority.High, nj.쯛쮅());

	public static bbVersionText Note6 = new bbVersionText(nj.쯛쯟(), nj.쯛쮮(), nj.쯛쯕(), bbLocalizationPriority.High, nj.쯛쯨());

	/// <summary>
	/// Note7 to Note12 share a second argument that no release field in this class uses.
	/// </summary>
	public static bbVersionText Note7 = new bbVersionText(nj.쯛쮍(), nj.쯛쮰(), nj.쯛쯅(), bbLocalizationPriority.High, nj.쯛쮑());

	public static bbVersionText Note8 = new bbVersionText(nj.쯛쮡(), nj.쯛쮰(), nj.쯛쮓(), bbLocalizationPriority.High, nj.쯛쯵());

	public static bbVersionText Note9 = new bbVersionText(nj.쯛쮳(), nj.쯛쮰(), nj.쯛쮈(), bbLocalizationPriority.High, nj.쯛쯽());

	public static bbVersionText Note10 = new bbVersionText(nj.쯛쯾(), nj.쯛쮰(), nj.쯛쮤(), bbLocalizationPriority.High, nj.쯛쮽());

	public static bbVersionText Note11 = new bbVersionText(nj.쯛쯥(), nj.쯛쮰(), nj.쯛쯤(), bbLocalizationPriority.High, nj.쯛쯌());

	public static bbVersionText Note12 = new bbVersionText(nj.쯛쯍(), nj.쯛쮰(), nj.쯛쮊(), bbLocalizationPriority.High, nj.쯛쯉());

	/// <summary>
	/// Note13 to Note17 share Release3's first argument.
	/// </summary>
	public static bbVersionText Note13 = new bbVersionText(nj.쯛쮃(), nj.쯛쯸(), nj.쯛쮘(), bbLocalizationPriority.High, nj.쯛쮼());

	public static bbVersionText Note14 = new bbVersionText(nj.쯛쯯(), nj.쯛쯸(), nj.쯛쮚(), bbLocalizationPriority.High, nj.쯛쮎());

	public static bbVersionText Note15 = new bbVersionText(nj.쯛쯿(), nj.쯛쯸(), nj.쯛쯧(), bbLocalizationPriority.High, nj.쯛쮖());

	public static bbVersionText Note16 = new bbVersionText(nj.쯛쮪(), nj.쯛쯸(), nj.쯛쮆(), bbLocalizationPriority.High, nj.쯛쮏());

	public static bbVersionText Note17 = new bbVersionText(nj.쯛쯖(), nj.쯛쯸(), nj.쯛쯈(), bbLocalizationPriority.High, nj.쯛쮠());

	/// <summary>
	/// Note18 uses Release2's first argument and Note19 uses Release1's, so each of those releases
	/// has one note here.
	/// </summary>
	public static bbVersionText Note18 = new bbVersionText(nj.쯛쯲(), nj.쯛쮨(), nj.쯛쯹(), bbLocalizationPriority.High, nj.쯛쮧());

	public static bbVersionText Note19 = new bbVersionText(nj.쯛쮋(), nj.쯛쮫(), nj.쯛쯩(), bbLocalizationPriority.High, nj.쯛쮐());
}
