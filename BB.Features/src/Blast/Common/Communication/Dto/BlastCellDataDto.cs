/*
 * One cell's index, view type, view size and opened state.
 */
namespace BB.Features.Blast.Common.Communication.Dto
{
    internal class BlastCellDataDto
    {
        public int index;
        public string view_type;
        public bool is_opened;
        public float view_size;
    }
}
