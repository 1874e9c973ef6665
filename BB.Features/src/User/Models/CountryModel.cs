/*
 * Country name and flag; CreateDefault gives flag "default" and an empty name.
 */
namespace BB.Features.User.Models
{
	public class CountryModel
	{
		public string Name;
		public string Flag;

		public static CountryModel CreateDefault()
		{
			return new CountryModel {Flag = "default", Name = string.Empty};
		}
	}
}
