/*
 * Wrapper view that places a badge view into its "minigame_btn_ph" placeholder and forwards the
 * badge interface to it. SetBadgeView must run before TimerComponent, SetSymbolsBalance or
 * SetLevelAvailable is used. Each of these dereferences _badgeView with the null-forgiving
 * operator and throws NullReferenceException while it is unset.
 */
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.HiddenObjects.StartMiniGameBadge.Views;

internal class HiddenObjectsStartMiniGameContainerView : UiControl, IHiddenObjectsStartMiniGameContainerView
{
    private readonly ContainerNode _placeholder;

    private IHiddenObjectsStartMiniGameBadgeView? _badgeView;

    public HiddenObjectsStartMiniGameContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
        : base(rootNode, contentManager)
    {
        _placeholder = rootNode.FindByIdAndVerify<ContainerNode>("minigame_btn_ph");
    }

    public void SetBadgeView(IHiddenObjectsStartMiniGameBadgeView badgeView)
    {
        _badgeView = badgeView;
        _placeholder.AddChild(_badgeView);

        // Re-raises the badge's clicks as this container's Clicked, so subscribers of the
        // container receive clicks from the inner button.
        _badgeView.Clicked += () => Clicked();
    }

    public event Action Clicked = () => { };


    /// <summary>
    /// Exposes the inner badge's timer, so starting it through the container drives the badge's
    /// countdown.
    /// </summary>
    public Features.Views.Components.ITimerCountdownComponent TimerComponent => _badgeView!.TimerComponent;

    public void SetSymbolsBalance(int balance)
    {
        _badgeView!.SetSymbolsBalance(balance);
    }


    public void SetLevelAvailable(bool isLevelAvailable) => _badgeView!.SetLevelAvailable(isLevelAvailable);
}
