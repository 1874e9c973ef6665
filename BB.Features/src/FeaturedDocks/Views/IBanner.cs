/*
 * Declares banner states to switch between; the sale and closing states also take a TimeSpan, and
 * sale takes an optional header.
 */
using System;

namespace BB.Features.FeaturedDocks.Views
{
	public interface IBanner
	{
		void AsNew();

		void AsElite();

		void AsSale(TimeSpan time, string header = "");

		void AsClosing(TimeSpan time);

		void AsClassic();

		void AsHighRoller();

		void AsDefault();
	}
}
