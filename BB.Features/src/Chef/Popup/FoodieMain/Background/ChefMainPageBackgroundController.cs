/*
 * Manages the main page's background view. The view is built once from the view factory, added to
 * the canvas on each start, removed on each stop and disposed with the controller, so one instance
 * is reused across stop/start cycles.
 */
using BB.Assets;
using BB.Controllers;

namespace BB.Features.Chef.Popup.FoodieMain.Background
{
	internal class ChefMainPageBackgroundController : ControllerBase
	{
		private readonly IMainPageViewFactory _mainPageViewFactory;
		
		private IContentView _backgroundView;

		public ChefMainPageBackgroundController(
			IMainPageViewFactory mainPageViewFactory)
		{
			_mainPageViewFactory = mainPageViewFactory;
		}

		protected override void OnInitialize()
		{
			_backgroundView = _mainPageViewFactory.CreateBackgroundView();
		}

		protected override void OnStart()
		{
			Canvas.AddChild(_backgroundView);
		}

		protected override void OnStop()
		{
			Canvas.RemoveChild(_backgroundView);
		}

		protected override void OnDispose()
		{
			_backgroundView.Dispose();
		}
	}
}
