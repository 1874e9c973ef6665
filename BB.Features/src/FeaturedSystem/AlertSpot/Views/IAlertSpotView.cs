/*
 * A content view that holds one replaceable inner content view and runs show, hide, pulse and
 * timed-wait steps as cancellable tasks; it is also an IDisposableOwner.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.FeaturedSystem.AlertSpot.Views
{
	public interface IAlertSpotView : IContentView, IDisposableOwner
	{
		void SetContent(IContentView content);
		void RemoveContent();
		Task PulsateAsync(CancellationToken token);
		Task HideAsync(CancellationToken token);
		Task ShowAsync(CancellationToken token);
		Task WaitAsync(TimeSpan timeSpan, CancellationToken token);
	}
}
