/*
 * View for the coming-soon popup. It picks which feature's content to show by setting a state on
 * the feature_content node. It exposes Appeared and ButtonClicked events, which
 * ShowComingSoonPopupCommand uses for analytics.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Coloring.Common.Win.Views;
using BB.Features.GradualUnlock.Model;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.GradualUnlock.ComingSoon.Views {
internal class ComingSoonPopup : Popup<Unit>, IComingSoonPopup {
    private readonly IControlComponentHolder _popup;
    private readonly IControlComponentHolder _featureContentState;
    
    /// <summary>
    /// Both events start with an empty delegate, so Invoke never meets a null list when nothing has
    /// subscribed.
    /// </summary>
    public event Action Appeared = () => { };
    public event Action ButtonClicked = () => { };

    public ComingSoonPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
        _popup = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
        _featureContentState = rootNode.FindByIdAndVerify<IControlComponentHolder>("feature_content");

        var button = rootNode.FindByIdAndVerify<ButtonNode>("green_button");
        button.Clicked += () => {
            ButtonClicked.Invoke();
        };
        
        HandleCloseButton(button);
    }

    public void SetFeature(GradualUnlockFeature feature) {
        // Only SpecialEvents and Chef have a content state; any other feature leaves
        // feature_content in whatever state it already had.
        switch (feature) {
            case GradualUnlockFeature.SpecialEvents: 
                _featureContentState.ToState("events");
                break;
            
            case GradualUnlockFeature.Chef: 
                _featureContentState.ToState("chef");
                break;
        }
    }

    public Task HideAsync() {
        return _popup.ToStateAsync("hide");
    }

    protected override void OnShowed() {
        // Appeared is raised before the base showing logic runs.
        Appeared.Invoke();
        
        base.OnShowed();
    }
}
}
