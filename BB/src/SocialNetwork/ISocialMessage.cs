/*
 * A social message with a title, a text and a data string.
 */
namespace BB.SocialNetwork
{
	public interface ISocialMessage
	{
		string Title { get; }
		string Message { get; }
		string Data { get; }
	}
}
