/*
 * Powerup icon with a settable Index and price. Its Clicked event passes an int.
 */
using System;
using BB.Assets;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Views
{
	interface IPvpPowerupIconView : IContentView
	{
		event Action<int> Clicked;

		int Index { get; set; }

		void SetPrice(int price);
	}
}
