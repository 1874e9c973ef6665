/*
 * The entity a quest relates to: City, which is 0 and the default, or Chef, which is 1.
 */
namespace BB.Features.Quests.Models
{
    public enum QuestRelationEntityType
    {
        City = 0,
        Chef,
    }
}
