using System;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;

namespace BB.App.Tutorial.Common
{
    public static class MapTutorialUtils
    {
        /// <summary>
        /// Cuts the node found by canvas id and then node id out of the tutorial fade so it stays
        /// visible. Disposing the result removes the exclusion.
        /// </summary>
        public static IDisposable Highlight(IMapTutorialStepsContext context, string canvas, string id)
        {
            TutorialFadeHolder fade = context.GetOrCreateFade();
            var exclusion = context
                .SharedScene
                .Parent
                .FindById(canvas)
                .FindById(id)
                .GetSceneRenderFilter(SceneRenderSettings.WithRestrictionProps)
                .CreateExclusion();

            return fade.AddExclusions(exclusion);
        }

        /// <summary>
        /// The isClickable flag is passed to the exclusion.
        /// </summary>
        public static IDisposable Highlight(ITutorialStepsContext context, Monosyne.Scene.V3.AbstractNode node, bool isClickable)
        {
            return context.GetOrCreateFade().AddExclusions(new WidgetsFromRegularExclusion(node, isClickable));
        }
    }

    /// <summary>
    /// Relays postcard and daily bonus notifications to subscribers.
    /// </summary>
    public class MapTutorialWorkflowManager : IMapTutorialWorkflowManager
    {
        /// <summary>
        /// The empty default handlers let the events be raised with no null check even when nothing
        /// is subscribed.
        /// </summary>
        public event Action PostcardOpening = () => { };
        public event Action DailyBonusClosed = () => { };

        public void ReportPostcardOpening()
        {
            PostcardOpening();
        }

        public void ReportDailyBonusClosed()
        {
            DailyBonusClosed();
        }
    }
}
