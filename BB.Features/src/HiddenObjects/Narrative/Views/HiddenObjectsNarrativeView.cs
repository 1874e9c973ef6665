/*
 * Wires a popup view's scene buttons to two events. Every node with id "btn_continue" raises
 * ContinueClicked on its "continueRequested" event, and every button node with id "btn_skip"
 * raises SkipClicked on "skipRequested". It also attaches a progress-bar scale to "scale_pbar" and
 * calls IgnoreBackButton.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.V3;

#nullable enable

namespace BB.Features.HiddenObjects.Narrative.Views
{
    internal class HiddenObjectsNarrativeView :
        PopupViewBase<Unit>,
        IHiddenObjectsNarrativeView
    {
        /// <summary>
        /// Starting each event with an empty handler lets Invoke be called without a null check,
        /// even when nothing has subscribed.
        /// </summary>
        public event Action ContinueClicked = () => { };
        public event Action SkipClicked = () => { };

        public HiddenObjectsNarrativeView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            const string buttonContinueNodeName = "btn_continue";
            const string buttonSkipNodeName = "btn_skip";
            const string continueRequestedEventName = "continueRequested";
            const string skipRequestedEventName = "skipRequested";

            // All matching nodes are hooked up, not just the first. If there are none, nothing is
            // attached and the event never fires.
            rootNode.FindAllById<ContainerNode>(buttonContinueNodeName)
                .ForEach(b => b.AddEventHandler(
                        continueRequestedEventName,
                        (Event _) =>
                        {
                            ContinueClicked.Invoke();
                        }
                    )
                );

            // Only button nodes are searched for skip, whereas continue accepts any container
            // node.
            rootNode.FindAllById<Monosyne.Scene.V3.Widgets.AbstractButtonNode>(buttonSkipNodeName)
                .ForEach(b => b.AddEventHandler(
                        skipRequestedEventName,
                        (Event _) =>
                        {
                            SkipClicked.Invoke();
                        }
                    )
                );

            const string progressBarNodeName = "scale_pbar";
            MiniGameUtils.AddProgressBarScale(rootNode, null, null, progressBarNodeName);

            IgnoreBackButton();
        }
    }
}
