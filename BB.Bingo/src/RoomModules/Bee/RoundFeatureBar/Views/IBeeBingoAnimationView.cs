using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.Bee.RoundFeatureBar.Views
{
	/// <summary>
	/// Bee round feature bingo animation view interface.
	/// </summary>
	internal interface IBeeBingoAnimationView : IContentView, IDisposableOwner
	{
		/// <summary>
		/// Occurs when intro is completed.
		/// </summary>
		event Action IntroCompleted;

		/// <summary>
		/// World position of the bingo animation flying animation.
		/// </summary>
		Vector2D StartFlyingItemWorldPosition { get; }

		/// <summary>
		/// Plays.
		/// </summary>
		void Play();

		/// <summary>
		/// Sets fast mode state.
		/// </summary>
		void SetFastModeState();
	}
}
