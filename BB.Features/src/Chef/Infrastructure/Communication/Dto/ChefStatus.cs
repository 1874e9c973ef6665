/*
 * Whether the chef is open or closed, as carried in communication DTOs.
 */
#nullable enable

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
	public enum ChefStatus
	{
		Open = 0,
		Closed = 1
	}
}
