/*
 * Scene view for the start-mini-game badge. In the constructor it finds the widget and
 * level-eligibility state holders, the balance text and the button by id, and creates a countdown
 * timer component it owns. Button clicks are re-raised through its own Clicked event.
 */
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Bingo.RoomModules.HiddenObjects.StartMiniGameBadge.Views;

internal class HiddenObjectsStartMiniGameBadgeView : UiControl, IHiddenObjectsStartMiniGameBadgeView
{
    private readonly IControlComponentHolder _widgetStates;
    private readonly IControlComponentHolder _levelEligibleStates;
    private readonly AbstractTextRendererNode _symbolBalanceTextNode;

    public HiddenObjectsStartMiniGameBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
        : base(rootNode, contentManager)
    {
        _widgetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("widget");
        _levelEligibleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("level_eligible");
        _symbolBalanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_balance");

        TimerComponent = new TimerCountdownComponent(rootNode);
        // AddOwnership ties the timer component's lifetime to this view.
        AddOwnership(TimerComponent);

        // The lambda reads Clicked at click time, so handlers added after construction are
        // reached. The empty default handler keeps Clicked from being null.
        rootNode.FindByIdAndVerify<AbstractButtonNode>("minigame_btn").Clicked += () => Clicked();
    }

    public event Action Clicked = () => { };

    public ITimerCountdownComponent TimerComponent { get; }

    public void SetSymbolsBalance(int balance)
    {
        _symbolBalanceTextNode.SetText(balance.ToCommaSeparatedString());
        // Every balance update also switches the widget holder to the "logo_anim" state.
        _widgetStates.ToState("logo_anim");
    }

    /// <summary>
    /// Maps true to the "show" state and false to "hide".
    /// </summary>
    public void SetLevelAvailable(bool isLevelAvailable) => _levelEligibleStates.ToState(isLevelAvailable ? "show" : "hide");
}
