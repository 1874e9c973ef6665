// Replaces the XLog logging library's string-builder pool (stand-in written from the game's callers).
using System.Text;
using System.Threading;

namespace XLog.Formatters
{
    /// <summary>
    /// A fixed set of reusable builders. <see cref="Get"/> hands out a free, empty one with its slot
    /// index; when all are taken it hands out a new builder with index -1, which
    /// <see cref="Return"/> then drops.
    /// </summary>
    public static class FixedStringBuilderPool
    {
        private const int Size = 16;
        private const int InitialCapacity = 1024;

        private static readonly StringBuilder[] Builders = new StringBuilder[Size];
        private static readonly int[] Taken = new int[Size];

        public static StringBuilder Get(out int index)
        {
            for (var i = 0; i < Size; i++) {
                if (Interlocked.CompareExchange(ref Taken[i], 1, 0) == 0) {
                    index = i;
                    var builder = Builders[i] ?? (Builders[i] = new StringBuilder(InitialCapacity));
                    builder.Clear();
                    return builder;
                }
            }

            index = -1;
            return new StringBuilder(InitialCapacity);
        }

        public static void Return(int index, StringBuilder builder)
        {
            if (index < 0 || index >= Size) {
                return;
            }

            builder.Clear();
            Volatile.Write(ref Taken[index], 0);
        }
    }
}
