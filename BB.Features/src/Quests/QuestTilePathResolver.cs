/*
 * Maps a quest layout name to the scene resource path of its tile. Known layout names go through a
 * fixed lookup table. Any other name is used as the folder name unchanged.
 */
using System.Collections.Generic;

namespace BB.Features.Quests
{
    public class QuestTilePathResolver : IQuestTilePathResolver
    {
	    private const string ObjectName = "tile.object";
	    
        private static readonly Dictionary<string, string> questTiles = new Dictionary<string, string>
        {
	        ["ChefLayout"] = "chef_tile",
	        ["DiceMetaLayout"] = "dice_meta_tile",
	        ["SaveUpLayout"] = "save_up_game_tile",
	        ["CityMilestoneLayout"] = "city_milestone_tile",
	        ["CityLayout"] = "city_tile",
			["AutoQuestPromoLayout"] = "auto_quest_tile",
			["GeneralLayout"] = "general_tile",
			["BlastLayout"] = "blast_tile"
        };

        public string Resolve(string questTileType)
        {
	        // The name is used as a dictionary key, so a null name throws ArgumentNullException.
	        // For example, "CityLayout" resolves to
	        // "dynamic/features/quest_tiles/city_tile/tile.object", while "Foo" falls through to
	        // ".../quest_tiles/Foo/tile.object".
	        if (!questTiles.TryGetValue(questTileType, out string result))
	        {
				result = questTileType;
	        }

	        return $"dynamic/features/quest_tiles/{result}/{ObjectName}";
        }
    }
}
