/*
 * Empty response type for a report-user call; it carries no fields.
 */
namespace BB.Features.Chat.Dto
{
	internal class ReportUserResponse
	{
	}
}
