/*
 * One command result from the server; IsOk holds only when status is exactly 200.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Communication.Gifts.Dto
{
	public class CommandDto
	{
		public int status;
		public string message;
		public CommandAgregateDto aggregate;
		public FeatureDto feature;

		public bool IsOk => status == 200;
	}
}
