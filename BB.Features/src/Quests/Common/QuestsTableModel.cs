/*
 * Table model for the quests list. It pairs each quest view model with a description view prebuilt
 * for its id and forwards item clicks through one event. The model takes ownership of the views.
 * Dispose first unhooks the click handlers wired in the constructor, then detaches every view from
 * its parent, disposes it and clears the dictionary.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Quests.Views;
using BB.Utils;

namespace BB.Features.Quests.Common
{
    public class QuestsTableModel : TableModel<QuestViewModel>, IDisposable
    {
        public event Action<QuestViewModel> QuestItemClicked = a => { };
        
        /// <summary>
        /// Keyed by quest id and matched against each item's Id in DataInternal.
        /// </summary>
        private readonly Dictionary<int, IQuestDescriptionView> _views;

        public QuestsTableModel(int rowsCount, int columnsCount, QuestViewModel[] items,
            Dictionary<int, IQuestDescriptionView> views) : base(rowsCount, columnsCount, items)
        {
            _views = views;
            SubscribeItems(Items);
        }

        protected override object DataInternal(Monosyne.MVC.Index index)
        {
            var questModel = GetItem(index);
            // A quest whose id has no prebuilt view yields null data for that cell.
            if (!_views.TryGetValue(questModel.Id, out var view))
            {
                return null;
            }
            
            return CreateLoadedData(questModel, view);
        }

        public void Dispose()
        {
            UnSubscribeItems(Items);
            foreach (var view in _views.Values)
            {
                if (view.HasParent())
                {
                    view.RemoveFromParent();
                }
                view.Dispose();
            }
            _views.Clear();
        }

        /// <summary>
        /// The cast holds because only the QuestViewModel items are ever subscribed to this
        /// handler.
        /// </summary>
        private void OnModelClicked(ViewModelBase viewModel)
        {
            QuestItemClicked((QuestViewModel)viewModel);
        }

        private static ItemViewData<QuestViewModel, IQuestDescriptionView> CreateLoadedData(QuestViewModel viewModel, IQuestDescriptionView view)
        {
            return new ItemViewData<QuestViewModel, IQuestDescriptionView>(viewModel, view);
        }
        
        private void SubscribeItems(QuestViewModel[] items)
        {
            for (var i = 0; i < items.Length; i++)
            {
                items[i].Clicked += OnModelClicked;
            }
        }

        private void UnSubscribeItems(QuestViewModel[] items)
        {
            for (var i = 0; i < items.Length; i++)
            {
                items[i].Clicked -= OnModelClicked;
            }
        }
    }
}
