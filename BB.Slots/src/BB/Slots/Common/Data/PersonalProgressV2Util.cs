/*
 * Extension that pushes a progress snapshot to the apparatus's personal progressive view, together
 * with the value format pattern from the machine's client behaviour settings.
 */
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Data
{
    internal static class PersonalProgressV2Util
    {
        public static void SetPersonalProgress(this IApparatus apparatus, PersonalProgressV2 progress)
        {
            var format = apparatus.Model.Info.ClientBehavior.PersonalProgressiveSettings.ValuePattern;
            apparatus.BackGroup.PersonalProgressiveView.Update(progress, format);
        }
    }
}
