/*
 * Holds a list of day intervals and converts it to and from a little-endian byte form. ToBytes
 * writes a seven-character ASCII marker and then the list through CollectionSerializer, with each
 * item as three Int32 values: begin, rest begin and end. FromBytes reads the marker and picks a
 * layout from it. The older marker gives two Int32 values per item, and the current marker gives
 * three. Any other marker throws InvalidOperationException, so the marker and the field order in
 * both methods must change together.
 */
namespace lornerex.NorvaBex.API.Interface
{
    public class AetrDayIntervals
    {
        public List<AetrDayInterval> Items { get; set; } = [];


        public byte[] ToBytes()
        {
            using var ms = new MemoryStream();
            BinarySerializer serializer = new BinarySerializer(ms, littleEndian: true);

            // Serialize header as ASCII
            serializer.WriteAscii("AETRDY2");

            CollectionSerializer cser = new CollectionSerializer(serializer);
            cser.SerializeList(Items, "", (BinarySerializer s, AetrDayInterval item) =>
            {
                // Each SmallTime is written as its Int32 Value, in the order FromBytes reads them
                // back.
                s.WriteInt32(item.TimeBegin.Value);
                s.WriteInt32(item.RestBegin.Value);
                s.WriteInt32(item.TimeEnd.Value);
            });
            return ms.ToArray();
        }

        public static AetrDayIntervals FromBytes(byte[] data)
        {
            // A null array yields an empty instance instead of throwing.
            if(data == null)
                return new AetrDayIntervals();

            using var ms = new MemoryStream(data);
            BinarySerializer serializer = new BinarySerializer(ms, littleEndian: true);
            CollectionSerializer cser = new CollectionSerializer(serializer);

            // Read and verify magic string
            string magic = serializer.ReadAscii("AETRDY2".Length);
            // Both markers are seven characters long, so one read of that length covers either
            // format.
            if(magic == "AETRDAY") // handle old format
            {
                var items = cser.DeserializeList("", (BinarySerializer s) =>
                {
                    SmallTime begin = new SmallTime(s.ReadInt32());
                    SmallTime end = new SmallTime(s.ReadInt32());
                    // Old records have no rest begin, so the end time fills both the rest-begin
                    // and end slots.
                    return new AetrDayInterval(begin, end, end);
                });
                return new AetrDayIntervals { Items = items };
            }
            else if(magic != "AETRDY2")
                throw new InvalidOperationException("Invalid magic string: " + magic);
            var items2 = cser.DeserializeList("", (BinarySerializer s) =>
            {
                return new AetrDayInterval(new SmallTime(s.ReadInt32()), new SmallTime(s.ReadInt32()), new SmallTime(s.ReadInt32()));
            });
            return new AetrDayIntervals { Items = items2 };
        }
    }
}
