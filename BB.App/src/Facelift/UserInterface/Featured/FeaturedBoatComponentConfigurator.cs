/*
 * Fills one featured boat component from a featured model. It builds the main content view and
 * shows the component only when that view was created, then adds one badge view per badge. Both
 * steps use the same cancellation token, and any view that is built after cancellation is disposed
 * instead of attached. The badge step is started without being awaited, so ConfigureAsync can
 * return while badges are still being created.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Featured.Badges.Views;
using BB.App.Facelift.UserInterface.Featured.Views;
using BB.Assets;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.FeaturedDocks.Models;
using BB.Utils;
using Core;

namespace BB.App.Facelift.UserInterface.Featured
{
  internal class FeaturedBoatComponentConfigurator : IFeaturedBoatComponentConfigurator
  {
    private readonly UserInterface.Views.IUserInterfaceViewFactory _userInterfaceViewFactory;
    private readonly IFeaturedBoatBadgeViewFactory _featuredBoatBadgeViewFactory;

    public FeaturedBoatComponentConfigurator(
      UserInterface.Views.IUserInterfaceViewFactory viewFactory,
      IFeaturedBoatBadgeViewFactory featuredBoatBadgeViewFactory)
    {
      _userInterfaceViewFactory = viewFactory;
      _featuredBoatBadgeViewFactory = featuredBoatBadgeViewFactory;
    }

    public async Task ConfigureAsync(
      IFeaturedBoatComponent component,
      FeaturedModel model,
      Models.FeaturedBoatsConfig config,
      CancellationToken token)
    {
      OperationResult<IContentView> viewOperation = await _userInterfaceViewFactory.CreateFeaturedAsync(model, token);
      if (token.IsCancellationRequested)
      {
        // The view may have been created just before the token fired, and nothing else will own
        // it, so it is disposed here.
        viewOperation.DisposeIfCompleted();
        return;
      }

      if (viewOperation.IsCompleted)
      {
        component.SetFeaturedContent(viewOperation.Result);
        component.Visible = true;
      }
      else
      {
        component.Visible = false;
      }

      // This runs even when the main view failed, so a hidden component can still receive badges.
      ConfigureBadges(component, model, config, token);
    }

    private async void ConfigureBadges(
      IFeaturedBoatComponent component,
      FeaturedModel model,
      Models.FeaturedBoatsConfig config,
      CancellationToken token)
    {
      foreach (Badge badge in model.Badges)
      {
        IOperationResult<IContentView> view = await _featuredBoatBadgeViewFactory.CreateBadgeViewAsync(badge, config, token);
        if (token.IsCancellationRequested)
        {
          view.DisposeIfCompleted();
          return;
        }

        // A badge whose view did not complete is skipped, and the loop moves on to the next badge.
        if (view.IsCompleted)
        {
          IContentView v = view.Result;
          component.SetBadge(v);
        }
      }
    }
  }
}
