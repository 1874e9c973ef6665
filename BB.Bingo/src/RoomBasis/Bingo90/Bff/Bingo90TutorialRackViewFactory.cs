/*
 * Creates the Bingo90 modes tutorial rack view from the path that the Bingo90 path resolver gives.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Bingo90.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Views;
using BB.Features.City.Models;

namespace BB.Bingo.RoomBasis.Bingo90.Bff
{
	internal class Bingo90TutorialRackViewFactory : ITutorialRackViewFactory
	{
		private readonly IUiFactory _uiFactory;
		private readonly IBingo90PathResolver _bingo90PathResolver;

		public Bingo90TutorialRackViewFactory(IUiFactory uiFactory, IBingo90PathResolver bingo90PathResolver)
		{
			_uiFactory = uiFactory;
			_bingo90PathResolver = bingo90PathResolver;
		}

		/// <summary>
		/// The collection type is ignored, so every collection type gets the same view.
		/// </summary>
		public ITutorialRackView CreateModesTutorialView(CollectionType _)
		{
			return _uiFactory.Create<ITutorialRackView>(_bingo90PathResolver.ResolveTutorialViewPath());
		}
	}
}
