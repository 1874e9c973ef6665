/*
 * Formats a tier-point amount through ToShortcutK with 4, a "#,0" pattern and a "#.#K" pattern.
 */
using BB.Utils;
using BB.MonosyneExt;

namespace BB.Features.Chef.Popup.Main.Common
{
    internal class ChefNumberConverter
    {
        public static string ToShortTierPoints(long amount)
        {
            return ((double) amount).ToShortcutK(4, "#,0", "#.#K");
        }
    }
}
