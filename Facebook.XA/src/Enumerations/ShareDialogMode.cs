/*
 * Share dialog modes held by the settings for plain and Open Graph posts; Automatic, value 0, is
 * the default for both.
 */
namespace Facebook.XA.Enumerations
{
	public enum ShareDialogMode
	{
		Automatic = 0,
		Feed = 1,
		Native = 2,
		Web = 3,
	}
}
