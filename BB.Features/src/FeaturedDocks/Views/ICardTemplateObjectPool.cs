/*
 * Declares a disposable pool that hands out card views by template size and takes them back.
 */
using BB.Features.FeaturedDocks.Models;
using System;

namespace BB.Features.FeaturedDocks.Views
{
	public interface ICardTemplateObjectPool : IDisposable
	{
		ICardView TakeOne(CardInfo.Size size);

		void Return(ICardView cardView);
	}
}
