/*
 * Extension that writes a multiplier, comma-formatted, into the bonus_multiplier_tf text node
 * inside a background group view's container.
 */
using BB.Slots.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Services
{
    internal static class BonusSpinUtils
    {
        public static void SetMultipler(this IBackgroundGroupView view, int multiplier)
        {
            NodeUtils.ChangeText(view.Container, multiplier.ToCommaSeparatedString(), "bonus_multiplier_tf");
        }
    }
}
