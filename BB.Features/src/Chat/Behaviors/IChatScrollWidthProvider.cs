using Monosyne.Scene.V3;
namespace BB.Features.Chat.Behaviors
{
	/// <summary>
	/// Works out the usable width of the chat scroll area.
	/// </summary>
	public interface IChatScrollWidthProvider
	{
		/// <summary>
		/// The scroll bar width is taken into account, for example 300 minus 12 leaves 288.
		/// </summary>
		int GetWidth(ControlNode scrollContainer, int scrollBarWidth);
	}
}
