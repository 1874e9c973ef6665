/*
 * Builds reward views at a requested size: coloring items and daub points by theme id, and packs
 * by string key.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Coloring.Common.Resources;

public interface IColoringRewardViewFactory
{
	IContentView CreateColoringItemView(int themeId, Size size);

	IContentView CreatePackView(string packKey, Size size);

	IContentView CreateDaubPointsView(int themeId, Size size);
}
