/*
 * Turns reward models into text for a text renderer node, writing each reward as a custom glyph
 * token from RewardGlyphUtils.ConvertToGlyphIconText so the renderer can show reward icons inline.
 * The four overloads differ only in how the tokens are joined and formatted before one SetText
 * call: space-joined with or without amounts, passed as separate arguments to one format string,
 * or formatted one by one and joined with a caller-chosen separator.
 */
using BB.Features.Models.Rewards;
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.CustomGlyph;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.PlayerTournament.Common.RewardGlyphText
{
    internal static class RewardGlyphTextExtensions
    {
        public static void SetRewardsWithAmount(
            this AbstractTextRendererNode @this,
            IEnumerable<RewardModel> rewards,
            string formatText)
        {
            // Each reward becomes "glyph amount" and the rewards are joined with spaces, so
            // amounts 5 and 10 give "glyph1 5 glyph2 10".
            var allTexts = string.Join(" ",
                rewards.Select(r => $"{RewardGlyphUtils.ConvertToGlyphIconText(r)} {r.Amount}" ));

            bool isFormatInvalid = string.IsNullOrEmpty(formatText);
            // With the format "Win {0}" the joined text fills {0}; a null or empty format sets the
            // joined text unchanged.
            var text = isFormatInvalid ? allTexts : string.Format(formatText, allTexts);

            @this.SetText(text);
        }
        
        public static void SetRewards(
            this AbstractTextRendererNode @this,
            IEnumerable<RewardModel> rewards)
        {
            var allTexts = string.Join(" ",
                rewards.Select(r => RewardGlyphUtils.ConvertToGlyphIconText(r)));

            @this.SetText(allTexts);
        }
        
        public static void SetRewards(
            this AbstractTextRendererNode @this,
            string formatText,
            params RewardModel[] rewards)
        {
            // Reward i fills placeholder {i}, so the format may use no index at or beyond the
            // reward count, or string.Format throws.
            var convertedGlyphsText = 
                rewards.Select(r => RewardGlyphUtils.ConvertToGlyphIconText(r))
                .Cast<object>()
                .ToArray();
            var text = string.Format(formatText, convertedGlyphsText);

            @this.SetText(text);
        }

        public static void SetRewards(
            this AbstractTextRendererNode @this,
            Func<RewardModel, string> formatEachStringFactory,
            string space,
            params RewardModel[] rewards)
        {
            var texts = rewards
                .Select(r =>
                {
                    string rewardGlyphFormatText = formatEachStringFactory(r);
                    string rewardGlyphText = RewardGlyphUtils.ConvertToGlyphIconText(r);
                    // The factory's string is the format, and this reward's glyph fills its {0}.
                    return string.Format(rewardGlyphFormatText, rewardGlyphText);
                });
            var text = string.Join(space, texts);
            @this.SetText(text);
        }
    }
}
