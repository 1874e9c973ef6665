/*
 * Declares two internal enums, RecordType and ValidationLevel, whose members count up from zero.
 */
namespace 덷
{
    /// <summary>
    /// Stored as a byte; its 37 members take the values 0 to 36.
    /// </summary>
    internal enum RecordType : byte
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
        돬,
        델,
        뎳,
        덹,
        뎺,
        독,
        돤,
        뎔,
        뎫,
        뎇,
        돌,
        덿,
        돣,
        뎵,
        뎨,
        돝,
        뎹,
    }

    /// <summary>
    /// Stored as an int; its five members take the values 0 to 4.
    /// </summary>
    internal enum ValidationLevel
    {
        덷,
        돎,
        돛,
        돇,
        돖
    }
}
