/*
 * Declares internal enums in two namespaces. Most count up from zero, and several are stored as a
 * byte. CardGeneration and ImportKind start at 1, so their default value of 0 matches none of
 * their members.
 */
namespace 돎
{
    internal enum DataBlockKind : byte
    {
        덷,
        돎,
        돛,
        돇
    }

    internal enum CardSlot
    {
        덷,
        돎
    }

    /// <summary>
    /// Stored as a byte; its 21 members take the values 0 to 20.
    /// </summary>
    internal enum EquipmentKind : byte
    {
        덷,
        돎,
        돛,
        돇,
        돖,
        뎜,
        뎡,
        뎙,
        덳,
        뎛,
        돏,
        돀,
        뎚,
        뎓,
        덵,
        돒,
        돔,
        돢,
        뎴,
        뎽,
        돬
    }

    internal enum SpecificConditionCode : byte
    {
        덷,
        돎,
        돛,
        돇,
        돖
    }

    internal enum CardGeneration : byte
    {
        /// <summary>
        /// Starts at 1, so 덷 is 1 and 돎 is 2.
        /// </summary>
        덷 = 1,
        돎
    }

    /// <summary>
    /// Stored as a byte; its eight members take the values 0 to 7.
    /// </summary>
    internal enum PlaceEntryType : byte
    {
        덷,
        돎,
        돛,
        돇,
        돖,
        뎜,
        뎡,
        뎙
    }

    internal enum ActivitySlot
    {
        덷,
        돎
    }

    internal enum ActivityKind
    {
        덷,
        돎,
        돛,
        돇
    }

    internal enum VuFileNoteKind
    {
        덷,
        돎,
        돛
    }

    internal enum TachographCardType
    {
        덷,
        돎,
        돛,
        돇
    }

    internal enum ActivityCardStatus
    {
        덷,
        돎,
        돛,
        돇
    }

    internal enum ManualInputFlagValue
    {
        덷,
        돎
    }

    internal enum CardSlotStatus
    {
        덷,
        돎,
        돛,
        돇,
        돖
    }
}

namespace 돛
{
    internal enum ImportKind
    {
        덷 = 1,
        돎,
        // The names the readable import worker (ExportWorker) compares with.
        Driver = 덷,
        /// <summary>
        /// Vehicle shares the value 2 with 돎, so formatting a 2 as text may give either name.
        /// </summary>
        Vehicle = 돎
    }

    internal enum ActionKind
    {
        덷,
        돎,
        돛,
        돇,
        돖,
        뎜
    }
}
