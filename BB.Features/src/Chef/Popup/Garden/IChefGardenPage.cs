/*
 * Garden page with a scaled content node, and events for the back button and info button clicks.
 */
using System;
using BB.Features.Chef.Popup.Common;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden
{
	internal interface IChefGardenPage: IChefPage
	{
		ContainerNode ScaledContent { get; }
		event Action BackButtonClicked;
		event Action InfoButtonClicked;

	}
}
