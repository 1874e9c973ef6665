/*
 * Stack is a symbol whose complex index and substitute id are both its plain index.
 */
namespace BB.Features.ReelsEngine
{
    public class Stack : Symbol
    {
        public Stack(int index, int height, int width) : base(index, height, width, index)
        {
        }

        protected override int GetComplexIndex(int index, int height, int width)
        {
            // Height and width are ignored here, so stacks of any size with the same index share a
            // complex index.
            return index;
        }
    }
}
