/*
 * Sets the content's BlockEvents flag and returns a disposable that clears it again when disposed.
 */
using System;
using BB.Assets;
using Monosyne.Utils;

namespace BB.Features.Utils
{
	public static class ContentViewExtensions
	{
		public static IDisposable BlockEvents(this IContentView content)
		{
			content.Content.BlockEvents = true;

			return new DisposableSource(() =>
			{
				content.Content.BlockEvents = false;
			});
		}
	}
}
