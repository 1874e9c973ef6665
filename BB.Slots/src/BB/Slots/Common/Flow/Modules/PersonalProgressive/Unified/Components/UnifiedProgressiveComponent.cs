/*
 * Builds and drives the progressive display attached to one apparatus. Quest, label and widget
 * views are created once, under the apparatus back-group container, during initialization; they
 * are then looked up by tag, id or type. State changes are delegated to four builders, each of
 * which receives this component as its view source. OnInitialize must run before OnStart, before
 * any bet-change event and before the lookup methods, because all of these read the dictionaries
 * and the array it fills. Each time the active bet changes, the data for the new bet index is
 * fetched and pushed through the init builder again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Components
{
    /// <summary>
    /// Carries the apparatus whose id selects the progressive data and whose back-group container
    /// hosts the created views.
    /// </summary>
    internal class UnifiedProgressiveParams
    {
        public IApparatus Apparatus;
    }

    internal class UnifiedProgressiveComponent : LooseSlotComponentBase
        , IUnifiedProgressive
        , IUnifiedProgressiveViewsProvider
        , IUnifiedProgressiveWidgetsProvider
    {
        private readonly UnifiedProgressiveParams _parameters;
        private readonly IBettingManager _bettingManager;

        private readonly IUnifiedProgressiveDataProvider _dataProvider;

        private readonly IUnifiedProgressiveQuestViewsFactory _questViewsFactory;
        private readonly IUnifiedProgressiveLabelViewsFactory _labelViewsFactory;
        private readonly IUnifiedProgressiveSharedWidgetViewsFactory _sharedWidgetViewsFactory;

        private readonly IUnifiedProgressiveInitBuilder _initBuilder;
        private readonly IUnifiedProgressiveUpdateBuilder _updateBuilder;
        private readonly IUnifiedProgressiveAdvanceBuilder _advanceBuilder;
        private readonly IUnifiedProgressiveResetBuilder _resetBuilder;

        private Dictionary<string, IUnifiedProgressiveQuestView> _quests;
        private Dictionary<string, IUnifiedProgressiveLabelView> _labels;
        private IUnifiedProgressiveWidgetView[] _widgets;

        public UnifiedProgressiveComponent(UnifiedProgressiveParams parameters,
            IBettingManager bettingManager,
            IUnifiedProgressiveDataProvider dataProvider,
            IUnifiedProgressiveQuestViewsFactory questViewsFactory,
            IUnifiedProgressiveLabelViewsFactory labelViewsFactory,
            IUnifiedProgressiveSharedWidgetViewsFactory sharedWidgetViewsFactory,
            IUnifiedProgressiveInitBuilder initBuilder,
            IUnifiedProgressiveUpdateBuilder updateBuilder,
            IUnifiedProgressiveAdvanceBuilder advanceBuilder,
            IUnifiedProgressiveResetBuilder resetBuilder)
        {
            _parameters = parameters;
            _bettingManager = bettingManager;
            _dataProvider = dataProvider;
            _questViewsFactory = questViewsFactory;
            _labelViewsFactory = labelViewsFactory;
            _sharedWidgetViewsFactory = sharedWidgetViewsFactory;
            _initBuilder = initBuilder;
            _updateBuilder = updateBuilder;
            _advanceBuilder = advanceBuilder;
            _resetBuilder = resetBuilder;
        }

        /// <summary>
        /// Views are built from the data for the bet that is active at initialization. ToDictionary
        /// throws if two quests share a tag or two labels share an id.
        /// </summary>
        protected override void OnInitialize()
        {
            var rootNode = _parameters.Apparatus.BackGroup.Container;

            var data = _dataProvider.GetCurrentData(_parameters.Apparatus.Id, _bettingManager.ActiveBet.Index);
            var quests = _questViewsFactory.CreateQuests(rootNode, data);
            _quests = quests.ToDictionary(g => g.Tag, g => g);

            var labels = _labelViewsFactory.CreateLabels(rootNode, data);
            _labels = labels.ToDictionary(g => g.Id, g => g);

            _widgets = _sharedWidgetViewsFactory.CreateWidgets(rootNode).ToArray();

            // Subscribing last means a bet change can only arrive after all views exist.
            _bettingManager.BetChanged += BettingManagerOnBetChanged;
        }

        protected override void OnStart()
        {
            // Data is read again here rather than kept from OnInitialize, so the init builder sees
            // the data for whatever bet is active at start.
            var data = _dataProvider.GetCurrentData(_parameters.Apparatus.Id, _bettingManager.ActiveBet.Index);
            _initBuilder.Init(this, data);
        }

        public Task UpdateAsync(UnifiedProgressiveData data)
        {
            return _updateBuilder.UpdateAsync(this, data);
        }

        public Task AdvanceAsync(UnifiedProgressiveData data)
        {
            return _advanceBuilder.AdvanceAsync(this, data);
        }

        public Task ResetAsync(UnifiedProgressiveData data)
        {
            return _resetBuilder.ResetAsync(this, data);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an unknown tag, while a stored view of a
        /// different type yields null rather than an exception.
        /// </summary>
        public TQuest GetQuest<TQuest>(string tag) where TQuest : class, IUnifiedProgressiveQuestView
        {
            return _quests[tag] as TQuest;
        }

        /// <summary>
        /// Returns false both when the tag is absent and when the stored view is not a TQuest;
        /// quest is then null.
        /// </summary>
        public bool TryGetQuest<TQuest>(string tag, out TQuest quest) where TQuest : class, IUnifiedProgressiveQuestView
        {
            _quests.TryGetValue(tag, out var baseQuest);
            quest = baseQuest as TQuest;
            return quest != null;
        }

        public TView GetLabel<TView>(string id) where TView : class, IUnifiedProgressiveLabelView
        {
            return _labels[id] as TView;
        }

        /// <summary>
        /// Same contract as TryGetQuest: a missing id and a type mismatch both give false and a
        /// null label.
        /// </summary>
        public bool TryGetLabel<TView>(string id, out TView label) where TView : class, IUnifiedProgressiveLabelView
        {
            _labels.TryGetValue(id, out var baseLabel);
            label = baseLabel as TView;
            return label != null;
        }

        public TView GetWidget<TView>() where TView : class, IUnifiedProgressiveWidgetView
        {
            return _widgets.GetFirstOfType<TView>();
        }

        /// <summary>
        /// Widgets have no key, so lookup is by type; only the first widget matching TView can be
        /// reached this way.
        /// </summary>
        public bool TryGetWidget<TView>(out TView widget) where TView : class, IUnifiedProgressiveWidgetView
        {
            widget = _widgets.GetFirstOfTypeOrDefault<TView>();
            return widget != null;
        }

        /// <summary>
        /// Uses the bet index passed in by the event, then re-initializes the existing views with
        /// that bet's data instead of recreating them.
        /// </summary>
        private void BettingManagerOnBetChanged(SpinBet spinBet)
        {
            var data = _dataProvider.GetCurrentData(_parameters.Apparatus.Id, spinBet.Index);
            _initBuilder.Init(this, data);
        }

        protected override void OnDispose()
        {
            // Unsubscribing first keeps a late bet change from re-initializing views that are
            // about to be disposed.
            _bettingManager.BetChanged -= BettingManagerOnBetChanged;

            foreach (var questView in _quests.Values)
            {
                questView.Dispose();
            }

            foreach (var labelView in _labels.Values)
            {
                labelView.Dispose();
            }

            foreach (var widgetView in _widgets)
            {
                widgetView.Dispose();
            }

            base.OnDispose();
        }
    }
}
