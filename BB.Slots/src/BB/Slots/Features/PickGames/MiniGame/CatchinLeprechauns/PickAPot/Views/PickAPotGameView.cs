/*
 * Mini pick game view that stores a progressive level and passes it to every round view it
 * creates, so the buttons in each round get level-specific states.
 */
using BB.Features.Assets.Common;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.Common.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Views
{
	internal class PickAPotGameView : MiniPickGameView, IPickAPotGameView
	{
		private int _progressiveLevel;
		
		public PickAPotGameView(
			ContainerNode root,
			IHierarchicContentManager contentManager,
			ICommonSounds commonSounds) : base(root, contentManager, commonSounds)
		{ }

		protected override IPickGameRoundView CreateRoundView(PickGameRoundModel model) =>
			new PickAPotRoundView(NodesProvider.GetRoundContainer(model.Index), this, NodesProvider, WidgetsProvider)
				.WithProgressiveLevel(_progressiveLevel)
				.WithModel(model);

		/// <summary>
		/// Call this before rounds are created: CreateRoundView reads the stored level at creation
		/// time, and rounds built earlier keep 0 or the previous value.
		/// </summary>
		public IPickAPotGameView WithProgressiveLevel(int level)
		{
			_progressiveLevel = level;
			return this;
		}
	}
}
