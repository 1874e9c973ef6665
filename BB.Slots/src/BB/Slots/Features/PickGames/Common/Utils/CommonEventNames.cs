/*
 * Builds the names of animation and flow events for pick games. Fixed names are public constants.
 * Derived names come from formatting a base name or a number into one of the private templates.
 * The three-argument outro method builds on the two-argument one, and two methods are string
 * extensions, so names can be chained, e.g. Intro.GetIndexedEventName(3) gives "intro_3". The
 * class holds no state.
 */
namespace BB.Slots.Features.PickGames.Common.Utils
{
    using BB.Slots.Features.PickGames.Common.Models;

    internal static class CommonEventNames
    {
        public const string AnimationEnd = "animation_end";
        public const string Complete = "complete";
        public const string CompleteCollect = "complete_collect";
        public const string CompleteCollectShare = "complete_collect_share";
        public const string Intro = "intro";
        public const string Play = "play";
        public const string OutroWin = "outro_win";
        public const string OutroLose = "outro_lose";
        public const string AnimateTotalWinMeter = "win_meter_animate";
        public const string Reward = "reward";
        public const string Advance = "advance";
        public const string PickAgain = "pick_again";
        public const string CollectAll = "collect_all";
        public const string Animation = "animation";
        public const string Lose = "lose";
        public const string Multiplier = "multiplier";
        /// <summary>
        /// The tier words Copper to Gold and All can be passed to the template methods below as
        /// base names, e.g. GetShowItemEventName(Gold) gives "show_gold".
        /// </summary>
        public const string Copper = "copper";
        public const string Bronze = "bronze";
        public const string Silver = "silver";
        public const string Gold = "gold";
        public const string All = "all";
        public const string Collection = "collection";

        public const string Begin = "begin";
        /// <summary>
        /// EndWin and EndLose are the bases that GetSharingDefinedEndEventName chooses between.
        /// </summary>
        public const string EndWin = "end_win";
        public const string EndLose = "end_lose";

        /// <summary>
        /// In each template, {0} is filled with a base name or a number. The share and collect
        /// templates add a suffix, and the item, multiply, show, root, round and progressive
        /// templates add a prefix.
        /// </summary>
        private const string IndexedEventTemplate = "{0}_{1}";
        private const string StaticEventTemplate = "{0}_static";
        private const string ShareEventTemplate = "{0}_share";
        private const string CollectEventTemplate = "{0}_collect";
        private const string CollectionItemEventTemplate = "{0}_item";
        private const string ItemEventTemplate = "item_{0}";
        private const string MultiplyEventTemplate = "multiply_{0}";
        private const string ShowEventTemplate = "show_{0}";
        private const string RootEventTemplate = "root_{0}";
        /// <summary>
        /// This template is the identity, so methods using it return their input unchanged.
        /// </summary>
        private const string RoundEventTemplate = "{0}";
        private const string ShowRoundEventTemplate = "round_{0}";
        private const string ProgressiveLevelEventTemplate = "progressive_{0}";

        /// <summary>
        /// Round 2 gives "round_2".
        /// </summary>
        public static string GetShowRoundEventName(int roundIndex)
        {
            return string.Format(ShowRoundEventTemplate, roundIndex);
        }

        /// <summary>
        /// "intro" with index 3 gives "intro_3".
        /// </summary>
        public static string GetIndexedEventName(this string name, int index)
        {
            // Negative indexes are formatted as they are, so "intro" with -1 gives "intro_-1".
            return string.Format(IndexedEventTemplate, name, index);
        }

        /// <summary>
        /// On restore the static variant is used, e.g. "intro" becomes "intro_static".
        /// </summary>
        public static string GetFlowDefinedEventName(string eventName, bool isRestore)
        {
            if (!isRestore)
            {
                // Outside a restore, the name passes through untouched, so "intro" stays "intro".
                return eventName;
            }

            return string.Format(StaticEventTemplate, eventName);
        }

        /// <summary>
        /// Win and share give "end_win_share"; lose and collect give "end_lose_collect".
        /// </summary>
        public static string GetSharingDefinedEndEventName(RoundResult result, bool isShare)
        {
            // Any result other than RoundResult.Win falls to the lose name.
            var eventName = result == RoundResult.Win ? EndWin : EndLose;
            
            // With isShare false, the collect template is used, so win gives "end_win_collect".
            return string.Format(isShare ? ShareEventTemplate : CollectEventTemplate, eventName);
        }

        /// <summary>
        /// Works like GetSharingDefinedEndEventName with outro bases, e.g. lose and share gives
        /// "outro_lose_share".
        /// </summary>
        public static string GetSharingDefinedOutroEventName(RoundResult result, bool isShare)
        {
            var eventName = result == RoundResult.Win ? OutroWin : OutroLose;
            
            return string.Format(isShare ? ShareEventTemplate : CollectEventTemplate, eventName);
        }

        /// <summary>
        /// With an item present a suffix is added, e.g. "outro_win_share_item"; without one
        /// RoundEventTemplate leaves the name unchanged.
        /// </summary>
        public static string GetSharingDefinedOutroEventName(RoundResult result, bool isShare, bool isItemPresent)
        {
            var eventName = GetSharingDefinedOutroEventName(result, isShare);

            // Lose with collect and no item gives "outro_lose_collect". With an item, it gives
            // "outro_lose_collect_item".
            return string.Format(isItemPresent ? CollectionItemEventTemplate : RoundEventTemplate, eventName);
        }

        /// <summary>
        /// The template is "{0}", so the name is returned as given.
        /// </summary>
        public static string GetRoundEventName(this string eventName)
        {
            return string.Format(RoundEventTemplate, eventName);
        }

        public static string GetRootEventName(string eventName)
        {
            // "win" gives "root_win".
            return string.Format(RootEventTemplate, eventName);
        }

        public static string GetItemEventName(string eventName)
        {
            // "reward" gives "item_reward".
            return string.Format(ItemEventTemplate, eventName);
        }

        /// <summary>
        /// Index 2 gives "multiply_2".
        /// </summary>
        public static string GetMultiplyItemEventName(int index)
        {
            return string.Format(MultiplyEventTemplate, index);
        }

        public static string GetShowItemEventName(string eventName)
        {
            // "gold" gives "show_gold".
            return string.Format(ShowEventTemplate, eventName);
        }

        /// <summary>
        /// Level 1 gives "progressive_1".
        /// </summary>
        public static string GetProgressiveLevelEvent(int level)
        {
            return string.Format(ProgressiveLevelEventTemplate, level);
        }
    }
}
