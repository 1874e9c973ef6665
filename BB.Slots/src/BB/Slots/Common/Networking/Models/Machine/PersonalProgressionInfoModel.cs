/*
 * Models personal progress in three forms: an int goal and current value for actions, the player's
 * progressives with their apparatus ids and long-valued progress, and quests with goal, value and
 * label.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class PersonalProgressActionModel
    {
        public int Goal;
        public int CurrentValue;
    }

    public class PersonalProgressiveInfoModel
    {
        public PersonalProgressiveModel[] Progressives;
    }

    public class PersonalProgressiveModel
    {
        public int ProgressiveId;
        public int[] ApparatiIds;
        public long CurrentValue;
        public long Goal;
    }

    public class PersonalProgressiveQuestModel
    {
        public int Goal;
        public int Value;
        public string Label;
    }
}
