/*
 * Renders one standard row of the daily bonus statistics table. SetData fills the amount and title
 * text and switches the line and reward-type state holders from a DailyBonusInfoViewModel.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.DailyBonus.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DailyBonus.Views
{
    public class DailyBonusStatisticsTemplateView : UiControl,
                                                    IDataView<DailyBonusInfoViewModel>,
                                                    IScrollItem
    {
        private readonly AbstractTextRendererNode _valueTxt;
        private readonly AbstractTextRendererNode _nameTxt;
        private readonly IControlComponentHolder _tableLine;
        private readonly IControlComponentHolder _rewardType;

        public DailyBonusStatisticsTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Same shape as the limited-time row: the root is the only view, and ItemSize follows
            // the root's current size.
            Views = new[] { _rootNode };
            _valueTxt = _rootNode.FindById<AbstractTextRendererNode>("value_txt");
            _nameTxt = _rootNode.FindById<AbstractTextRendererNode>("name_txt");
            _tableLine = _rootNode.FindById<IControlComponentHolder>("table_line");
            _rewardType = _rootNode.FindById<IControlComponentHolder>("reward_type");
        }

        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize => _rootNode.Size;

        public void SetData(DailyBonusInfoViewModel model, int tag = 0)
        {
            // Amount is formatted with TextModes.Full, as in the limited-time row; tag is not
            // read.
            _valueTxt.SetText(model.Amount.ToString(TextModes.Full));
            _nameTxt.SetText(model.Title);
            _tableLine.ToState(model.Highlight ? "elite" : "default");
            // Any ColumnType other than Coins falls to the credits state, so a new column type
            // would show as credits.
            _rewardType.ToState(model.ColumnType == DailyBonusInfoColumnType.Coins ? "coins" : "credits");
        }
    }
}
