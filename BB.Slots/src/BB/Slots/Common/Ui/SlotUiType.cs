/*
 * Undefined is first and so is the default value. Version1 and Version2 share names with the V1
 * and V2 view namespaces.
 */
namespace BB.Slots.Common.Ui
{
    public enum SlotUiType
    {
        Undefined,
        Version1,
        Version2
    }
}
