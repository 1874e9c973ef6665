/*
 * A piggy data tooltip whose inner content view is set from outside.
 */
using BB.Features.Piggy.Common.Views;
using BB.UI.Controls;
namespace BB.Bingo.RoomModules.Piggy.BffBadge.Views {
    internal interface IPiggyBffBadgeTooltip : IPiggyDataContentView, ITooltip {
        void SetContent(IPiggyBffBadgeContentView contentView);
    }
}
