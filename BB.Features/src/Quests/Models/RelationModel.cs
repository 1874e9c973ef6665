/*
 * Links a quest to related entities of one type, by a single Id or by an Ids array.
 */
namespace BB.Features.Quests.Models
{
    public class RelationModel
    {
        public QuestRelationEntityType Type;
        public string Id;
        public string[] Ids;
    }
}
