/*
 * Minimum and maximum user-name length; Default builds a new 3-to-20 instance.
 */
namespace BB.Features.User.Models
{
	public class NameRestrictionsConfig
	{
		public int MinLength;
		public int MaxLength;

		public static NameRestrictionsConfig Default => new NameRestrictionsConfig
		{
			MinLength = 3,
			MaxLength = 20
		};
	}
}
