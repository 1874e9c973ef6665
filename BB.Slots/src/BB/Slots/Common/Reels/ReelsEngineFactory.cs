/*
 * Builds a ReelsEngine from the game instance it holds and the fields of a parameter object, so
 * one factory can create engines for several configurations.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
	internal class ReelsEngineFactory : IReelsEngineFactory
	{
		private readonly Monosyne.Game _game;

		public ReelsEngineFactory (Monosyne.Game game)
		{
			_game = game;
		}

		public ReelsEngine Create (ReelsEngineParams parameters)
		{
			return new ReelsEngine (_game,
				parameters.SymbolModel,
				parameters.StaticRender,
				parameters.AnimRender,
				parameters.LongAnimRender,
				parameters.Config,
				parameters.Enumerator);
		}
	}
}
