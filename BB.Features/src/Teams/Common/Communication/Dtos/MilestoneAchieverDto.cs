/*
 * Identifies, by user id, who reached a milestone.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class MilestoneAchieverDto {
        public string userId;
    }
}
