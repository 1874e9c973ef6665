/*
 * Decodes a stream byte into a load kind, maps unknown bytes to Invalid, and offers two text forms
 * of the kind.
 */
using System;
using System.IO;

namespace 덷;

class LoadType
{
    public enum Kind : byte
    {
        NotDefined = 0,
        Passengers = 1,
        Goods = 2,
        Invalid = 3
    }

    public Kind Value;
    /// <summary>
    /// Copies only Value, which is the whole state of a LoadType.
    /// </summary>
    public void CopyFrom(LoadType other)
    {
        Value = other.Value;
    }

    public string Description
    {
        get
        {
            if (Value == Kind.NotDefined)
            {
                return d.hb.돎뎰();
            }
            if (this.Value == Kind.Passengers)
            {
                return d.hb.돎뎃();
            }
            if (this.Value == Kind.Goods)
            {
                return d.hb.돎돋();
            }
            return d.hb.돉();
        }
    }

    public Kind ToKind(byte value)
    {
        // The byte argument matches Kind's byte base type, as Enum.IsDefined needs. 2 becomes
        // Goods, 3 is defined and gives Invalid, and 9 also falls back to Invalid.
        if (!Enum.IsDefined(typeof(Kind), value))
        {
            return Kind.Invalid;
        }

        return (Kind)value;
    }

    public void Read(Stream stream)
    {
        byte b;
        RecordStreamHelper.덷(stream, out b);

        this.Value = this.ToKind(b);
    }

    public override string ToString()
    {
        // Invalid keeps this default text because the switch has no case for it; Description
        // likewise sends Invalid to its last branch.
        string result = d.hb.돎돆();
        switch (Value)
        {
            case Kind.NotDefined:
                result = 돖.뎧;
                break;
            case Kind.Passengers:
                result = 돖.뎣;
                break;
            case Kind.Goods:
                result = 돖.뎥;
                break;
        }

        return result;
    }
}
