/*
 * Records how far one side mission, by id, has progressed.
 */
namespace BB.Features.Dice.Communication.Dtos.GetData
{
    public class SideMissionProgressDto
    {
        public int id;
        public int current;
    }
}
