/*
 * Drives the help-friends button over its lifetime. OnInitialize builds the component from Canvas
 * through the injected factory, so it must run before OnStart uses it. OnStart attaches the click
 * handler and loads the button data from the gifting service. OnStop and OnDispose undo those two
 * steps. The counter is refreshed by that first load and again by each later
 * ChefHelpFriendsRequestsUpdatedEvent, and both paths go through UpdateButton. A click records
 * analytics with the stored chef id and then opens the popup through its command in a child view
 * context.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup;
using BB.Features.Chef.External.Events;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Bsn
{
  internal class ChefHelpFriendsButtonController : ControllerBase
  {
    public override bool HasFastInitialization => true;

    private readonly Func<ContainerNode, IChefHelpFriendsButtonComponent> _helpFriendsButtonComponentFactory;
    private readonly IShowChefHelpFriendsPopupCommand _showChefHelpFriendsPopupCommand;
    private readonly IChefIngredientsGiftingService _ingredientsGiftingService;
    private readonly IChefAnalytics _chefAnalytics;

    private IChefHelpFriendsButtonComponent _helpFriendsButtonComponent;
    /// <summary>
    /// Stays 0 until InitializeHelpFriendsButtonAsync has loaded data. A click before that, or
    /// after a cancelled load, sends analytics with 0.
    /// </summary>
    private int _chefId;

    public ChefHelpFriendsButtonController(
      Func<ContainerNode, IChefHelpFriendsButtonComponent> helpFriendsButtonComponentFactory,
      IShowChefHelpFriendsPopupCommand showChefHelpFriendsPopupCommand,
      IChefIngredientsGiftingService ingredientsGiftingService,
      IChefAnalytics chefAnalytics)
    {
      _helpFriendsButtonComponentFactory = helpFriendsButtonComponentFactory;
      _showChefHelpFriendsPopupCommand = showChefHelpFriendsPopupCommand;
      _ingredientsGiftingService = ingredientsGiftingService;
      _chefAnalytics = chefAnalytics;
    }

    protected override void OnInitialize()
    {
      _helpFriendsButtonComponent = _helpFriendsButtonComponentFactory(Canvas);
    }

    protected override async void OnStart()
    {
      // The handler is attached before the await, so the button is clickable while its data is
      // still loading.
      _helpFriendsButtonComponent.HelpFriendButtonClicked += OnHelpFriendsButtonClicked;

      await InitializeHelpFriendsButtonAsync();
    }

    protected override void OnStop()
    {
      _helpFriendsButtonComponent.HelpFriendButtonClicked -= OnHelpFriendsButtonClicked;
    }

    protected override void OnDispose()
    {
      _helpFriendsButtonComponent.Dispose();
    }

    protected override bool HandleEvent(IEvent e)
    {
      // Handles this update event here and reports it as consumed. All other events fall through
      // to the base handler.
      if (e is ChefHelpFriendsRequestsUpdatedEvent chefIngredientRequestsUpdatedEvent)
      {
        UpdateButton(chefIngredientRequestsUpdatedEvent.RequestsCount, chefIngredientRequestsUpdatedEvent.IsIngredientSendAvailable);

        return true;
      }

      return base.HandleEvent(e);
    }

    private async void OnHelpFriendsButtonClicked()
    {
      _chefAnalytics.SendHelpFriendsButtonClicked(_chefId);
      await ViewContext.ExecuteInChildAsync(vc => _showChefHelpFriendsPopupCommand.ExecuteAsync(this, vc));
    }

    private async Task InitializeHelpFriendsButtonAsync()
    {
      // The button is shown before the request, so it stays visible even if the load is cancelled.
      _helpFriendsButtonComponent.ShowHelpFriendsButton();

      var result = await _ingredientsGiftingService.GetChefHelpFriendsButtonDataAsync(this, StopToken);
      // If the service result is cancelled or the controller was stopped during the await, the
      // method returns early. The counter and _chefId are then left untouched.
      if (result.IsCancelled || StopToken.IsCancellationRequested)
      {
        return;
      }

      var viewModel = result.Result;

      _chefId = viewModel.ChefId;

      UpdateButton(viewModel.RequestsCount, viewModel.IsIngredientSendAvailable);
    }

    /// <summary>
    /// A positive count sets the flag and the text: for example, 3 requests with sending
    /// unavailable gives a hidden flag and the text "3". A count of 0 or below goes to HideCounter
    /// and ignores isIngredientSendAvailable.
    /// </summary>
    private void UpdateButton(int requestsCount, bool isIngredientSendAvailable)
    {
      if (requestsCount > 0)
      {
        _helpFriendsButtonComponent.ToggleHelpFriendsButtonCounterAvailability(isIngredientSendAvailable);
        _helpFriendsButtonComponent.SetHelpFriendsCount(requestsCount);
      }
      else
      {
        _helpFriendsButtonComponent.HideCounter();
      }
    }
  }
}
