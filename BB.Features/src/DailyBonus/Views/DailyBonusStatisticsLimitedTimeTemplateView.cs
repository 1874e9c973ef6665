/*
 * Renders one limited-time row of the daily bonus statistics table. The table's binding creates it
 * from a layout, and SetData fills the amount, title and expiration text from a
 * DailyBonusInfoLimitedTimeViewModel.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.DailyBonus.Models;
using BB.MonosyneExt;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.DailyBonus.Views
{
    public class DailyBonusStatisticsLimitedTimeTemplateView : UiControl,
                                     IDataView<DailyBonusInfoLimitedTimeViewModel>,
                                     IScrollItem
    {
        private readonly AbstractTextRendererNode _valueTxt;
        private readonly AbstractTextRendererNode _nameTxt;
        private readonly AbstractTextRendererNode _daysLeftTxt;

        public DailyBonusStatisticsLimitedTimeTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The row exposes its root as its only view, and ItemSize reads the root's current
            // size on each access.
            Views = new[] { _rootNode };
            _valueTxt = _rootNode.FindById<AbstractTextRendererNode>("value_txt");
            _nameTxt = _rootNode.FindById<AbstractTextRendererNode>("name_txt");
            _daysLeftTxt = _rootNode.FindById<AbstractTextRendererNode>("days_left_txt");
        }

        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize => _rootNode.Size;

        /// <summary>
        /// tag is not read. The amount uses TextModes.Full, and Expiration is shown exactly as the
        /// model gives it.
        /// </summary>
        public void SetData(DailyBonusInfoLimitedTimeViewModel model, int tag = 0)
        {
            _valueTxt.SetText(model.Amount.ToString(TextModes.Full));
            _nameTxt.SetText(model.Title);
            _daysLeftTxt.SetText(model.Expiration);
        }
    }
}
