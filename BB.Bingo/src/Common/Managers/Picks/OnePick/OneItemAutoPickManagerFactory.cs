/*
 * Builds an auto-pick manager for a single button by layering the timer-driven auto-pick on a
 * plain pick manager.
 */
using BB.Bingo.Common.MiniGame.Timer;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.Common.Managers.Picks.OnePick
{
	/// <summary>
	/// Factory to create OneItemAutoPickManager.
	/// </summary>
	internal class OneItemAutoPickManagerFactory : IOneItemAutoPickManagerFactory
	{
		public IOneItemAutoPickManager Create(int totalPicks, AbstractButtonNode button, IMiniGameTimer timer, int timeMs, IFramePulse framePulse)
		{
			// The one button is always wrapped as item index 0.
			var pickedItemSelection = new ItemSelection(0, button);
			return new OneItemAutoPickManager(timeMs, new OneItemPickManager(totalPicks, pickedItemSelection), timer, framePulse);
		}
	}
}
