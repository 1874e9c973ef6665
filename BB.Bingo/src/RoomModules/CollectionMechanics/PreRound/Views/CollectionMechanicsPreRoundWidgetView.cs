/*
 * Pre-round collection widget. Its constructor finds the amount text, the collection pass
 * indication states and the overview button, verifying each one, forwards button clicks to Clicked
 * and adds progress bar scaling. Counts are shown as "current/max", so 3 and 10 give "3/10". The
 * pass indication switches between the "on_pass" and "off_pass" states.
 */
using BB.Assets;
using BB.Features.CollectionPass.Indication.Views;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Bingo.RoomModules.CollectionMechanics.PreRound.Views
{
    internal class CollectionMechanicsPreRoundWidgetView : ContentView, ICollectionMechanicsPreRoundWidgetView, ICollectionPassIndicationView
    {
        /// <summary>
        /// Starting with an empty delegate lets the button forward clicks even when nobody has
        /// subscribed.
        /// </summary>
        public event Action Clicked = delegate { };

        private readonly AbstractTextRendererNode _countTextNode;
        private readonly IControlComponentHolder _collectionPassIndicationStates;

        public CollectionMechanicsPreRoundWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _countTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("amount_tf");
            _collectionPassIndicationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("collection_pass_indication");
            rootNode.FindByIdAndVerify<AbstractButtonNode>("collection_overview_btn").Clicked += () => Clicked();
            MiniGameUtils.AddProgressBarScale(rootNode, null, new[] { 1.6666666f, 1.7786666f }, "scale_pbar");
        }

        public void SetCollectionItemsCount(int currentCount, int maxCount)
        {
            _countTextNode.SetText($"{currentCount}/{maxCount}");
        }
        
        public void ShowPassIndication()
        {
            _collectionPassIndicationStates.ToState("on_pass");
        }
        
        public void HidePassIndication()
        {
            _collectionPassIndicationStates.ToState("off_pass");
        }
    }
}
