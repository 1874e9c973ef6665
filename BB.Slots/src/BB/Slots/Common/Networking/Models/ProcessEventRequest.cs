/*
 * Describes an event sent to a server module: a module id plus arguments, which may be left null.
 * Arguments can only be built through the static factories because the constructor is private.
 * Each factory wraps its payload as an object, either an int array (wheel respin, memory-scatter
 * match or fail) or a prebuilt JSON string (pick option).
 */
namespace BB.Slots.Common.Networking.Models
{
    public class ProcessEventRequest
    {
        public int ModuleId;
        public ProcessEventRequestArgs Args;
    }

    public class ProcessEventRequestArgs
    {
        public readonly object Value;

        private ProcessEventRequestArgs(object value)
        {
            Value = value;
        }

        public static ProcessEventRequestArgs WheelRespin(int id)
        {
            return new ProcessEventRequestArgs(new[] { id });
        }

        public static ProcessEventRequestArgs PickOption(int option)
        {
            // The option is concatenated into JSON text, so option 3 yields {"pick_option_id":3}.
            return new ProcessEventRequestArgs("{\"pick_option_id\":" + option + "}");
        }

        public static ProcessEventRequestArgs MemoryScatterMatch(int item1, int item2)
        {
            return new ProcessEventRequestArgs(new[] { item1, item2 });
        }

        public static ProcessEventRequestArgs MemoryScatterFail(int item)
        {
            return new ProcessEventRequestArgs(new[] { item });
        }
    }

}
