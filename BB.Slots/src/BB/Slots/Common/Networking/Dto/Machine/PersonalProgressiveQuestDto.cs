/*
 * One quest's progress: current value toward a goal, with a label.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class PersonalProgressiveQuestDto
    {
        public int goal;
        public int value;
        public string label;
    }
}
