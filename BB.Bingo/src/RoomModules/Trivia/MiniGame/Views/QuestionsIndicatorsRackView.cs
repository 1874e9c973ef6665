/*
 * Keeps the question indicator views for every tier and puts one tier's views into a linear layout
 * at a time. SetIndicatorsViews hands over the per-tier lists and gives them to the content
 * manager to own. UpdateIndicators then picks a tier and lays out the first questionsAmount views
 * of it. UpdateIndicatorsProgress and ShowFullAnsweredAnimationAsync work only on those active
 * views, so UpdateIndicators must run before them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using PackageAttributes;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    [SceneResource("external/features/bingo_modules/new_trivia_external/minigame", "indicators.object")]
    internal class QuestionsIndicatorsRackView : UiControl, IQuestionsIndicatorsView
    {
        private const int FillAnimationIndicatorDelayMs = 100;

        /// <summary>
        /// Outer list indexed by tier number minus one, inner list by question number minus one.
        /// </summary>
        private IReadOnlyList<IReadOnlyList<IQuestionIndicatorView>> _questionIndicatorsTiers;
        private IReadOnlyList<IQuestionIndicatorView> _questionIndicators;
        /// <summary>
        /// Views now added to the layout; null before the first UpdateIndicators and after
        /// clearing.
        /// </summary>
        private IQuestionIndicatorView[] _activeQuestionIndicators;

        private ControlNode _indicators;
        private LinearLayoutGroupNode _indicator_layout;

        public QuestionsIndicatorsRackView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager) { }

        protected override void OnDispose()
        {
            ClearIndicatorsArea();
            base.OnDispose();
        }

        public void SetIndicatorsViews(IReadOnlyList<IReadOnlyList<IQuestionIndicatorView>> views)
        {
            _questionIndicatorsTiers = views;
            views.ForEach(v => v.ForEach(view => Content.AddOwnership(view)));
        }

        /// <summary>
        /// Numbers are one-based: number 1 reads index 0 of the current tier's list.
        /// </summary>
        public IQuestionIndicatorView GetIndicatorByNumber(int number)
        {
            return _questionIndicators[number - 1];
        }

        /// <summary>
        /// Tier numbers are one-based, so tier 2 selects _questionIndicatorsTiers[1]. The old views
        /// are removed from the layout before the new tier's views are added.
        /// </summary>
        public void UpdateIndicators(int currentTierNumber, int questionsAmount)
        {
            ClearIndicatorsArea();
            _questionIndicators = _questionIndicatorsTiers[currentTierNumber - 1];
            FillIndicatorsArea(questionsAmount);
        }

        /// <summary>
        /// Milestone keys are one-based question numbers. With {3: view}, the indicator at index 2
        /// gets the reward overload and all the others get the plain one.
        /// </summary>
        public void UpdateIndicatorsProgress(
            int progress,
            IDictionary<int, IContentView> currentTierMilestonesViews
        )
        {
            for (var i = 0; i < _activeQuestionIndicators.Length; i++)
            {
                if (currentTierMilestonesViews.TryGetValue(i + 1, out var milestone))
                {
                    _activeQuestionIndicators[i].UpdateRelativeProgress(progress, milestone);
                }
                else
                {
                    _activeQuestionIndicators[i].UpdateRelativeProgress(progress);
                }
            }
        }

        /// <summary>
        /// Adds views to the layout from the last index down to index 0, while storing each one at
        /// its own index. amount must not exceed the tier's view count.
        /// </summary>
        private void FillIndicatorsArea(int amount)
        {
            _activeQuestionIndicators = new IQuestionIndicatorView[amount];
            for (var i = amount - 1; i >= 0; i--)
            {
                var indicator = _questionIndicators[i];
                _indicator_layout.AddLayoutElementAsChild(indicator.LayoutElement);
                _activeQuestionIndicators[i] = indicator;
            }
        }

        /// <summary>
        /// Starts each indicator's animation without awaiting it, with a 100 ms pause between
        /// starts. With three indicators they start at about 0, 100 and 200 ms, and the last one
        /// plays the current-tier animation. Only the last task is awaited at the end.
        /// </summary>
        public async Task ShowFullAnsweredAnimationAsync()
        {
            Task animTask = TaskUtils.CompletedTask;
            for (int i = 0, last = _activeQuestionIndicators.Length - 1; i <= last; i++)
            {
                var indicatorView = _questionIndicators[i];
                animTask = i < last ? indicatorView.ToTierAnimAsync() : indicatorView.ToTierCurrentAnimAsync();
                await GameTimer.Wait(FillAnimationIndicatorDelayMs, Content.GetFramePulse());
            }
            await animTask;
        }

        private void ClearIndicatorsArea()
        {
            // Guards both the first UpdateIndicators call and disposal when nothing has been laid
            // out yet.
            if (_activeQuestionIndicators.IsNullOrEmpty())
            {
                return;
            }
        
            foreach (var indicator in _activeQuestionIndicators)
            {
                _indicator_layout.RemoveChild(indicator);
            }
            _activeQuestionIndicators = null;
        }

        protected override void InitializeComponents()
        {
            _indicators = _rootNode.FindById<ControlNode>("indicators");
            _indicator_layout = _indicators.FindById<LinearLayoutGroupNode>("indicator_layout");
            base.InitializeComponents();
        }
    }
}
