/*
 * Parses a counted run of detailed speed blocks. DetailedSpeedData reads a two-byte block count,
 * then builds that many DetailedSpeedBlock objects, and each one reads its own start time and 60
 * speed values from the same stream. The blocks are read back to back, so each block must consume
 * exactly its own bytes for the next one to line up.
 */
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Core.Data;
using lornerex.NorvaBex.Core.Gen2;

namespace lornerex.NorvaBex.Core.Data
{
    /// <summary>
    /// 起始时间加60个每秒车速
    /// </summary>
    class DetailedSpeedBlock : Gen2DataBlock
    {
        public CommonDateAndTime speedBlockBeginDate = new CommonDateAndTime();

        /// <summary>
        /// The size argument is ignored. The block always reads the start date with length 4 and
        /// then makes 60 readSpeed calls, which relies on the constructor having filled every array
        /// slot.
        /// </summary>
        public override void readFromStream(Stream stream, int size = -1)
        {
            speedBlockBeginDate.readFromStream(stream, 4);
            for (int i = 0; i < 60; i++)
            {
                speedsPerSecond[i].readSpeed(stream);
            }
        }

        public SpeedValue[] speedsPerSecond = new SpeedValue[60];

        /// <summary>
        /// Fills all 60 slots because readFromStream calls readSpeed on each entry, and a null slot
        /// would throw.
        /// </summary>
        public DetailedSpeedBlock()
        {
            for (int i = 0; i < 60; i++)
            {
                speedsPerSecond[i] = new SpeedValue();
            }
        }
    }
}

namespace lornerex.NorvaBex.Core.Gen2
{
    class DetailedSpeedData
    {
        public ushort noOfSpeedBlocks;

        /// <summary>
        /// Blocks are appended to vuDetailedSpeedBlocks without clearing it, so calling this twice
        /// on one instance keeps the blocks from both reads.
        /// </summary>
        public void readFromStream(Stream stream)
        {
            byte high;
            Gen2Util.readFromStream(stream, out high);
            byte low;
            Gen2Util.readFromStream(stream, out low);
            // The high byte comes first. For example, 0x01 and 0x2C give 256 + 44 = 300 blocks,
            // and a count of zero reads no blocks.
            noOfSpeedBlocks = (ushort)(high * 256 + low);
            for (int i = 1; i <= noOfSpeedBlocks; i++)
            {
                DetailedSpeedBlock block = new DetailedSpeedBlock();
                block.readFromStream(stream, -1);
                vuDetailedSpeedBlocks.Add(block);
            }
        }

        public List<DetailedSpeedBlock> vuDetailedSpeedBlocks = new List<DetailedSpeedBlock>();
    }
}
