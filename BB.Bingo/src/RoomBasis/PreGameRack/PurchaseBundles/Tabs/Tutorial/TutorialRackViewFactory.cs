/*
 * Creates the tutorial rack view from the path the pre-game rack path resolver gives for the modes
 * tutorial. For a puzzle city collection it also switches the view to its puzzle state before
 * returning it.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Views;
using BB.Features.City.Models;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial
{
    internal class TutorialRackViewFactory : ITutorialRackViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IPreGameRackPathResolver _preGameRackPathResolver;

        public TutorialRackViewFactory(IUiFactory uiFactory, IPreGameRackPathResolver preGameRackPathResolver)
        {
            _uiFactory = uiFactory;
            _preGameRackPathResolver = preGameRackPathResolver;
        }

        public ITutorialRackView CreateModesTutorialView(CollectionType cityCollectionType)
        {
            var tutorialRackView = _uiFactory.Create<ITutorialRackView>(_preGameRackPathResolver.ResolveModesTutorialPath());

            // Only CollectionType.Puzzle changes the view; every other collection type keeps the
            // view's default state.
            if (cityCollectionType == CollectionType.Puzzle)
            {
                tutorialRackView.SetPuzzleCollectionMode();
            }
            return tutorialRackView;
        }
    }
}
