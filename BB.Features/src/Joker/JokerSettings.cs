/*
 * Joker music plays unless the current scene is the bingo view or the slots view. The scene is
 * checked on every read.
 */
using BB.Features.Utils;

namespace BB.Features.Joker
{
	internal class JokerSettings : IJokerSettings
	{
		public JokerSettings(ISceneHolder sceneHolder)
		{
			_sceneHolder = sceneHolder;
		}

		private readonly ISceneHolder _sceneHolder;

		public bool PlayMusic => _sceneHolder.Scene != SceneType.BingoView && _sceneHolder.Scene != SceneType.SlotsView;
	}
}
