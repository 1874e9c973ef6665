/*
 * Holds a turn-in glyph's level together with the position and size found during message layout.
 */
using Monosyne;

namespace BB.Features.Chat.Messages
{
	public class TurnInLevelViewModel
	{
		public readonly int Level;
		public readonly Vector2D Position;
		public readonly Size Size;

		public TurnInLevelViewModel(int level, Vector2D position, Size size)
		{
			Level = level;
			Position = position;
			Size = size;
		}
	}
}
