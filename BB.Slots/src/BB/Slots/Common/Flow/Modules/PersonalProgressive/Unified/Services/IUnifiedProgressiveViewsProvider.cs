/*
 * Extends widget lookup with typed lookup of quest views by tag and label views by id, each
 * offered as a plain getter and as a Try form that reports success as a bool.
 */
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
	internal interface IUnifiedProgressiveViewsProvider : IUnifiedProgressiveWidgetsProvider
	{
		TQuest GetQuest<TQuest>(string tag) where TQuest : class, IUnifiedProgressiveQuestView;
		bool TryGetQuest<TQuest>(string tag, out TQuest quest) where TQuest : class, IUnifiedProgressiveQuestView;

		TLabel GetLabel<TLabel>(string id) where TLabel : class, IUnifiedProgressiveLabelView;
		bool TryGetLabel<TLabel>(string id, out TLabel quest) where TLabel : class, IUnifiedProgressiveLabelView;
	}
}
