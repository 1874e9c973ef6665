/*
 * A frame's id, name and hidden flag; the repository keys frames by id.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class FrameDto
    {
        public int id;
        public string name;
        public bool hidden;
    }
}
