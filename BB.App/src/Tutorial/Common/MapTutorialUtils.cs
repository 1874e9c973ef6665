/*
 * Holds static helpers for map tutorials and a workflow manager that tutorials report through. The
 * Highlight overloads keep a node visible through the shared tutorial fade and return the
 * exclusion handle, whose disposal ends the highlight; other helpers build tooltip scene names and
 * find city buttons. MapTutorialWorkflowManager turns each Report or Toggle call into an event and
 * holds flags for scrolling, context lowering, featured-tab override and skipping, forwarding a
 * skip to the communication service.
 */
using System;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;

namespace BB.App.Tutorial.Common
{
    public static class MapTutorialUtils
    {
        public static IDisposable Highlight(IMapTutorialStepsContext context, string canvas, string id)
        {
            // Shares the context's fade, creating it on first use.
            TutorialFadeHolder fade = context.GetOrCreateFade();
            // Lookup path: parent of the shared scene, then the canvas by id, then the node by id
            // inside it; its render filter with restriction props becomes the exclusion.
            var exclusion = context
                .SharedScene
                .Parent
                .FindById(canvas)
                .FindById(id)
                .GetSceneRenderFilter(SceneRenderSettings.WithRestrictionProps)
                .CreateExclusion();

            // Disposing the returned handle removes this exclusion from the fade.
            return fade.AddExclusions(exclusion);
        }

        public static IDisposable Highlight(ITutorialStepsContext context, Monosyne.Scene.V3.AbstractNode node, bool isClickable)
        {
            // isClickable goes straight to the exclusion, deciding whether the highlighted node
            // still takes input.
            return context.GetOrCreateFade().AddExclusions(new WidgetsFromRegularExclusion(node, isClickable));
        }

        /// <summary>
        /// The friends tutorials' form: the highlighted view stays clickable.
        /// </summary>
        public static IDisposable Highlight(ITutorialStepsContext context, Monosyne.Scene.V3.AbstractNode node)
        {
            return Highlight(context, node, true);
        }

        /// <summary>
        /// Tooltip scenes of the bingo and slots map tutorials, by index (as FtueMapTutorialStepsFactoryBase
        /// names the first-time map tutorial's).
        /// </summary>
        public static string GetBingoMapTooltipName(int index) => $"bingo_map_tutorial_{index}";

        public static string GetSlotsMapTooltipName(int index) => $"slots_map_tutorial_{index}";

        /// <summary>
        /// The map names each city's button "city_button" in its "city_{id}_cont" container.
        /// </summary>
        public static bool TryGetCityButton(Monosyne.Scene.V3.ContainerNode scene, int cityId, out Monosyne.Scene.V3.Widgets.ButtonNode button)
        {
            // Example: cityId 7 searches "city_7_cont" for "city_button"; false means no such
            // button was found.
            button = scene.FindInCanvas($"city_{cityId}_cont", "city_button");
            return button != null;
        }
    }

    public class MapTutorialWorkflowManager : IMapTutorialWorkflowManager
    {
        private readonly ITutorialCommunicationService _communicationService;

        public MapTutorialWorkflowManager(ITutorialCommunicationService communicationService)
        {
            _communicationService = communicationService;
        }

        /// <summary>
        /// Events start with empty handlers, so each Report or Toggle call raises them without a
        /// null check even with no subscribers.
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

        public event Action GameStarted = () => { };
        public event Action GameEnded = () => { };
        /// <summary>
        /// The bool carries the requested state to subscribers; the manager stores nothing for
        /// these two.
        /// </summary>
        public event Action<bool> ChangeHudPanelsVisibility = _ => { };
        public event Action<bool> ChangePostcardActivity = _ => { };

        public void ReportGameStarted()
        {
            GameStarted();
        }

        public void ReportGameEnded()
        {
            GameEnded();
        }

        public void ToggleHudPanelsVisibility(bool isVisible)
        {
            ChangeHudPanelsVisibility(isVisible);
        }

        public void TogglePostcardActivity(bool isActive)
        {
            ChangePostcardActivity(isActive);
        }

        /// <summary>
        /// Plain flag with no side effects; readers decide what blocking means.
        /// </summary>
        public bool IsMapScrollingBlocked { get; set; }

        public bool IsTutorialContextLowered { get; private set; }

        /// <summary>
        /// Lower and Raise only flip the flag; nothing is notified, so readers must poll it.
        /// </summary>
        public void LowerTutorialContext()
        {
            IsTutorialContextLowered = true;
        }

        public void RaiseTutorialContext()
        {
            IsTutorialContextLowered = false;
        }

        public bool IsFeaturedTabOverridden { get; private set; }

        public void OverrideFeaturedTab()
        {
            IsFeaturedTabOverridden = true;
        }

        public void CancelFeaturedTabOverride()
        {
            IsFeaturedTabOverridden = false;
        }

        /// <summary>
        /// True until SkipTutorial is called, then false for the manager's lifetime.
        /// </summary>
        public bool CanSkipTutorial => !IsTutorialSkipped;

        public bool IsTutorialSkipped { get; private set; }

        public void SkipTutorial()
        {
            IsTutorialSkipped = true;
            // The flag is set first; each further call sets it again and calls the service again.
            _communicationService.SkipTutorial();
        }
    }
}
