/*
 * Exposes the side panel's menu button as a control whose clicks are forwarded through its own
 * Clicked event. A cancel request is handled as a click and reported as handled, so cancel opens
 * the menu the same way the button does.
 */
using BB.App.Panels.Side.Views;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.StandaloneRound.View;

internal class StandaloneOpenMenuPanelButtonView : UiControl, IStandaloneOpenMenuPanelButtonView
{
    public event Action Clicked = () => { };

    public StandaloneOpenMenuPanelButtonView(
        ContainerNode rootNode,
        IHierarchicContentManager contentManager)
        : base(rootNode, contentManager)
    {
        var buttonNode =
            rootNode.FindById<AbstractButtonNode>("menu").VerifyElementNotNull("menu");

        buttonNode.Clicked += () => Clicked();
    }

    public string NavigationTag => "SidePanelButton";

    public bool Hidden
    {
        set => Content.Hidden = value;
    }

    /// <summary>
    /// Raises Clicked directly and returns Handled, so the cancel request is consumed here.
    /// </summary>
    public CancelResult Cancel()
    {
        Clicked();

        return CancelResult.Handled;
    }
}
