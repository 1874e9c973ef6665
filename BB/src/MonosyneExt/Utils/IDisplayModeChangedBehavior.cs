/*
 * Has a target node set and handles display mode changes.
 */
using Monosyne.Platform;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Utils
{
	public interface IDisplayModeChangedBehavior
	{
		void SetTarget(AbstractNode node); 
		void HandleDisplayModeChanged(DisplayMode displayMode);
	}
}
