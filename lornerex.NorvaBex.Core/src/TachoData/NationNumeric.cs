/*
 * Wraps a one-byte nation number and turns it into text in three ways. GetName and GetCode map the
 * values 0 through 56 to d.hb strings through two parallel switch statements. ToString casts the
 * byte to the Nation enum and takes its text from locNations. Values above 56 get the d.hb.돛뎦()
 * fallback in both switches. Read and Write move the single byte through RecordStreamHelper.덷, and
 * CopyFrom copies it.
 */
using System.IO;
namespace TachoData
{
    class NationNumeric
    {
        /// <summary>
        /// Any byte is accepted with no range check, so a value outside the tables only shows up as
        /// the fallback text.
        /// </summary>
        public byte Value;
        public void CopyFrom(NationNumeric a)
        {
            Value = a.Value;
        }
        public void Read(System.IO.Stream a)
        {
            global::덷.RecordStreamHelper.덷(a, out Value);
        }
        public void Write(System.IO.Stream a)
        {
            // The byte is wrapped in a one-element array and passed with length 1 to the array
            // overload of RecordStreamHelper.덷.
            var x = new byte[] { Value };
            global::덷.RecordStreamHelper.덷(a, x, 1);
        }
        /// <summary>
        /// For values 3, 4, 8, 16, 18, 27, 43, 52 and 53 this switch and GetCode call the same d.hb
        /// member, so GetName and GetCode give the same string for them.
        /// </summary>
        public string GetName()
        {
            switch (Value)
            {
                // Value 0 calls d.hb.뎾(), the same member that
                // VehicleRegistrationIdentification.ToString inserts between the nation code and
                // the number.
                case 0: return d.hb.뎾();
                case 1: return d.hb.돛돖();
                case 2: return d.hb.돛뎜();
                case 3: return d.hb.돛뎡();
                case 4: return d.hb.돛뎙();
                case 5: return d.hb.돛덳();
                case 6: return d.hb.돛뎛();
                case 7: return d.hb.돛돏();
                case 8: return d.hb.돛돀();
                case 9: return d.hb.돛뎚();
                case 10: return d.hb.돛뎓();
                case 11: return d.hb.돛덵();
                case 12: return d.hb.돛돒();
                case 13: return d.hb.돛돔();
                case 14: return d.hb.돛돢();
                case 15: return d.hb.돛뎴();
                case 16: return d.hb.돛뎽();
                case 17: return d.hb.돛돬();
                case 18: return d.hb.돛델();
                case 19: return d.hb.돛뎳();
                case 20: return d.hb.돛덹();
                case 21: return d.hb.돛뎺();
                case 22: return d.hb.돛독();
                case 23: return d.hb.돛돤();
                case 24: return d.hb.돛뎔();
                case 25: return d.hb.돛뎫();
                case 26: return d.hb.돛뎇();
                case 27: return d.hb.돛돌();
                case 28: return d.hb.돛덿();
                case 29: return d.hb.돛돣();
                case 30: return d.hb.돛뎵();
                case 31: return d.hb.돛뎨();
                case 32: return d.hb.돛돝();
                case 33: return d.hb.돛뎹();
                case 34: return d.hb.돛뎧();
                case 35: return d.hb.돛뎣();
                case 36: return d.hb.돛뎥();
                case 37: return d.hb.돛뎘();
                case 38: return d.hb.돛뎝();
                case 39: return d.hb.돎돋();
                case 40: return d.hb.돛뎾();
                case 41: return d.hb.돛데();
                case 42: return d.hb.돛뎲();
                case 43: return d.hb.돛뎮();
                case 44: return d.hb.돛뎆();
                case 45: return d.hb.돛뎭();
                case 46: return d.hb.돛뎿();
                case 47: return d.hb.돛돞();
                case 48: return d.hb.돛돪();
                case 49: return d.hb.돛덼();
                case 50: return d.hb.돛덱();
                case 51: return d.hb.돛뎎();
                case 52: return d.hb.돛뎋();
                case 53: return d.hb.돛돥();
                case 54: return d.hb.돛돉();
                case 55: return d.hb.돛돑();
                case 56: return d.hb.돛돈();
                // Bytes 57 to 255 end up here.
                default: return d.hb.돛뎦();
            }
        }
        /// <summary>
        /// Uses the same 0 to 56 range and fallback as GetName;
        /// VehicleRegistrationIdentification.ToString puts this result at the front of the
        /// registration text.
        /// </summary>
        public string GetCode()
        {
            switch (Value)
            {
                case 0: return d.hb.돛돩();
                case 1: return d.hb.돛돚();
                case 2: return d.hb.돛돦();
                case 3: return d.hb.돛뎡();
                case 4: return d.hb.돛뎙();
                case 5: return d.hb.돛뎼();
                case 6: return d.hb.돛동();
                case 7: return d.hb.돛뎤();
                case 8: return d.hb.돛돀();
                case 9: return d.hb.돛뎩();
                case 10: return d.hb.돛돓();
                case 11: return d.hb.돛도();
                case 12: return d.hb.돛뎪();
                case 13: return d.hb.돛덺();
                case 14: return d.hb.돛뎂();
                case 15: return d.hb.돛돨();
                case 16: return d.hb.돛뎽();
                case 17: return d.hb.돛돂();
                case 18: return d.hb.돛델();
                case 19: return d.hb.돛덾();
                case 20: return d.hb.돛뎻();
                case 21: return d.hb.돛뎀();
                case 22: return d.hb.돛덶();
                case 23: return d.hb.돛덭();
                case 24: return d.hb.돛뎍();
                case 25: return d.hb.돛뎗();
                case 26: return d.hb.돛뎱();
                case 27: return d.hb.돛돌();
                case 28: return d.hb.돛뎠();
                case 29: return d.hb.돛덽();
                case 30: return d.hb.돛뎏();
                case 31: return d.hb.돛돠();
                case 32: return d.hb.돛뎐();
                case 33: return d.hb.돛돁();
                case 34: return d.hb.돛뎶();
                case 35: return d.hb.돛뎈();
                case 36: return d.hb.돛뎞();
                case 37: return d.hb.돛뎯();
                case 38: return d.hb.돛뎊();
                case 39: return d.hb.돛뎸();
                case 40: return d.hb.돛뎕();
                case 41: return d.hb.돛뎌();
                case 42: return d.hb.돛뎒();
                case 43: return d.hb.돛뎮();
                case 44: return d.hb.돛덲();
                case 45: return d.hb.돛뎁();
                case 46: return d.hb.돛돧();
                case 47: return d.hb.돛뎉();
                case 48: return d.hb.돛돜();
                case 49: return d.hb.돛돘();
                case 50: return d.hb.돛돕();
                case 51: return d.hb.돛돍();
                case 52: return d.hb.돛뎋();
                case 53: return d.hb.돛돥();
                case 54: return d.hb.돛뎷();
                case 55: return d.hb.돛돊();
                case 56: return d.hb.돛뎢();
                default: return d.hb.돛뎦();
            }
        }
        public override string ToString()
        {
            // Does not use GetName: the byte is cast to the Nation enum without a check, and the
            // text comes from locNations.
            return lornerex.NorvaBex.API.Localization.locNations.Get((lornerex.NorvaBex.API.Interface.Nation)Value).GetText();
        }
    }
}

namespace TachoData.Vu
{
    /// <summary>
    /// Adds nothing to NationNumeric; it makes the same behaviour available under a name inside
    /// TachoData.Vu.
    /// </summary>
    class NationNumericValue : NationNumeric
    {

    }
}
