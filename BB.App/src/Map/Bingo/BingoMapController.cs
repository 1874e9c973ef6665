/*
 * Bingo map controller: it gives the base class the Bingo scene and city type with no ref id, and
 * ties the animation service's lifetime to its own start and stop.
 */
using BB.App.Map.Events;
using BB.Commands;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.Utils;

namespace BB.App.Map.Bingo
{
	public class BingoMapController : MapControllerBase
	{
		private readonly IBingoMapAnimationService _bingoMapAnimationService;

		protected override string RefId => null;

		protected override SceneType SceneType => SceneType.Bingo;

		protected override CityType CityType => CityType.Bingo;

		public BingoMapController(
			MapControllerParams parameters,
			IControllerFactory controllerFactory,
			ISceneHolder sceneHolder,
			ICreateControllerCommand createControllerCommand,
			MapEventAggregator mapEventAggregator,
			IBingoMapAnimationService bingoMapAnimationService) 
			: base(parameters, controllerFactory, sceneHolder, createControllerCommand, mapEventAggregator)
		{
			_bingoMapAnimationService = bingoMapAnimationService;
		}

		protected override void OnStart()
		{
			// The base is started before the service receives this controller. In OnStop the order
			// is reversed, so the service detaches while the base is still running.
			base.OnStart();
			_bingoMapAnimationService.Start(this);
		}

		protected override void OnStop()
		{
			_bingoMapAnimationService.Stop();
			base.OnStop();
		}
	}
}
