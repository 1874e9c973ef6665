/*
 * Card content view that is set up from an item id.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.SecondChance.View
{
	internal interface ISecondChanceCardView : IContentView
	{
		void SetItem(int itemId);
	}
}
