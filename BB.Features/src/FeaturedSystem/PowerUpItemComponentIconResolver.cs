/*
 * Maps power-up reward item ids to built-in object asset paths. Ids are table keys as strings, so
 * item id "2" resolves to builtin/features/elements/power_ups/double_daub.object. Ids missing from
 * the table, such as "13", do not resolve.
 */
namespace BB.Features.FeaturedSystem
{
    using System.Collections.Generic;
    using BB.Features.Models.Rewards;

    public class PowerUpItemComponentIconResolver : IItemComponentIconResolver
    {
        private readonly Dictionary<string, string> _sceneObjectNameForRewardMapTable = new Dictionary<string, string>{
                { "0",  "icon_powerups" },
                { "1",  "single_daub" },
                { "2",  "double_daub" },
                { "3",  "coins" },
                { "4",  "instant_win" },
                { "5",  "treasure" },
                { "6",  "double_xp" },
                { "7",  "double_winnings" },
                { "8",  "super_charger" },
                { "9",  "detonator" },
                { "10", "triple_daub" },
                { "11", "card_shuffle" },
                { "12", "scatter_daub" },
                { "14", "wild_daub" },
            };

        public bool CanResolve(RewardType rewardType, string itemId)
        {
            // ContainsKey throws ArgumentNullException for a null itemId, so callers must pass a
            // non-null id.
            return rewardType == RewardType.Powerups &&
                   this._sceneObjectNameForRewardMapTable.ContainsKey(itemId);
        }

        /// <summary>
        /// Ignores rewardType; a null or empty id falls back to the "0" entry, and any other id
        /// missing from the table throws KeyNotFoundException.
        /// </summary>
        public string TryResolve(RewardType rewardType, string itemId)
        {
            var powerUp = 
                string.IsNullOrEmpty(itemId) ?
                    this._sceneObjectNameForRewardMapTable["0"] :
                    this._sceneObjectNameForRewardMapTable[itemId];
            return $"builtin/features/elements/power_ups/{powerUp}.object";
        }

        public bool TryResolve(RewardType rewardType, string itemId, out string path)
        {
            // Only a Powerups reward with an id in the table succeeds; any other input sets path
            // to null and returns false, except a null id, which throws from ContainsKey.
            if (rewardType== RewardType.Powerups &&
                this._sceneObjectNameForRewardMapTable.ContainsKey(itemId))
            {
                var powerUp =
                    string.IsNullOrEmpty(itemId) ?
                        this._sceneObjectNameForRewardMapTable["0"] :
                        this._sceneObjectNameForRewardMapTable[itemId];
                
                path = $"builtin/features/elements/power_ups/{powerUp}.object";
                return true;
            }

            path = null;
            return false;
        }
    }
}
