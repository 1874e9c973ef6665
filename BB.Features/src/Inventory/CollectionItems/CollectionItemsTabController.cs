/*
 * Hosts the collection tab for one city and picks which child controller runs it. On
 * initialization, it reads the city's collection type and adds either a card tab or a puzzle tab
 * that shares its view context and canvas. The constructor builds the city facade once from the
 * parameters' city id and session. The tier number is passed on only to the puzzle tab. Its start,
 * stop and dispose hooks do nothing themselves.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles;
using Ioc;

namespace BB.Features.Inventory.CollectionItems
{
    public class CollectionItemsTabController : ControllerBase
    {
        /// <summary>
        /// Values supplied by the creator; the tier number matters only when the city's collection
        /// type is Puzzle.
        /// </summary>
        public class Parameters
        {
            public readonly int CityId;
            public readonly int TierNumber;
            public readonly GameSession GameSession;

            public Parameters(int cityId, GameSession gameSession, int tierNumber)
            {
                CityId = cityId;
                GameSession = gameSession;
                TierNumber = tierNumber;
            }
        }

        private readonly ICityFacade _cityFacade;
        private readonly IControllerFactory _controllerFactory;
        private readonly GameSession _gameSession;
        private readonly int _tierNumber;

        public CollectionItemsTabController(IControllerFactory controllerFactory,
            Func<int, GameSession, ICityFacade> cityFacadeFactory,
            Parameters parameters)
        {
            _controllerFactory = controllerFactory;
            // The facade is built once here and reused by whichever child tab is created.
            _cityFacade = cityFacadeFactory(parameters.CityId, parameters.GameSession);
            _gameSession = parameters.GameSession;
            _tierNumber = parameters.TierNumber;
        }

        protected override void OnInitialize()
        {
            // The child controller is created at initialization, so it exists before this
            // controller starts.
            CreateAndAddCollectionItemsControllerByCollectionType();
        }

        protected override void OnStart() { }

        protected override void OnStop() { }

        protected override void OnDispose() { }

        private void CreateAndAddCollectionItemsControllerByCollectionType()
        {
            switch (_cityFacade.City.CollectionType)
            {
                case CollectionType.Card:
                    CreateAndAddCollectionCardsTabController();
                    break;
                case CollectionType.Puzzle:
                    CreateAndAddCollectionPuzzleTabController();
                    break;
                // Every collection type other than Puzzle, including values not listed here, gets
                // the card tab.
                default:
                    CreateAndAddCollectionCardsTabController();
                    break;
            }
        }

        private void CreateAndAddCollectionCardsTabController()
        {
            // The card tab receives no tier number; it reads the current tier from the facade
            // itself.
            var collectionItemTabParameters = new CollectionCardsTabController.Parameters(_cityFacade, _gameSession);
            // The child is built with this controller's view context and canvas, so it draws into
            // the same canvas.
            ControllerBase collectionItemsController =
                _controllerFactory.CreateEx<CollectionCardsTabController, CollectionCardsTabController.Parameters>(
                        collectionItemTabParameters)
                    .WithContext(ViewContext)
                    .WithCanvas(Canvas)
                    .BuildBase();

            AddController(collectionItemsController);
        }

        private void CreateAndAddCollectionPuzzleTabController()
        {
            // Unlike the card tab, the puzzle tab receives the tier number from this controller's
            // parameters.
            var collectionItemTabParameters =
                new CollectionPuzzleTabController.Parameters(_cityFacade, _gameSession, _tierNumber);
            ControllerBase collectionItemsController =
                _controllerFactory.CreateEx<CollectionPuzzleTabController, CollectionPuzzleTabController.Parameters>(
                        collectionItemTabParameters)
                    .WithContext(ViewContext)
                    .WithCanvas(Canvas)
                    .BuildBase();
            
            AddController(collectionItemsController);
        }
    }
}
