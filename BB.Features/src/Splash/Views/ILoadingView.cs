/*
 * Loading view with a fake progress that can be started, stopped and reset, plus a position
 * offset.
 */
using Monosyne;
using BB.Assets;

namespace BB.Features.Splash.Views
{
	public interface ILoadingView : IContentView
	{
		void StartFakeProgress();

		void StopFakeProgress();

		void ResetProgress();

		void SetPositionOffset(Vector2D offset);
	}
}
