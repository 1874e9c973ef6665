/*
 * Reads a vehicle registration as a nation byte, a code page byte and a text buffer. The text is
 * decoded with that code page, and every '?' and space is removed from it.
 * VehicleRegistrationIdentification drives the read by calling NationNumeric.Read and then
 * VehicleRegistrationNumber.덷. It builds its display text from the nation code and the cleaned
 * number.
 */
using System.IO;
using lornerex.App;

namespace TachoData
{
    class CodePage
    {
        public byte Value;
        public void CopyFrom(CodePage a)
        {
            this.Value = a.Value;
        }
        public void Read(System.IO.Stream a)
        {
            global::덷.RecordStreamHelper.덷(a, out this.Value);
        }
    }
}

namespace TachoData.Vu
{
    class VehicleRegistrationNumber : global::덷.StreamRecord
    {
        public CodePage TextCodePage;
        public VehicleRegistrationNumber()
        {
            this.TextCodePage = new CodePage();
        }
        public void CopyFrom(VehicleRegistrationNumber a)
        {
            this.TextCodePage.CopyFrom(a.TextCodePage);
            this.Text = a.Text;
        }
        /// <summary>
        /// The parameter b is not used; after the one code page byte, the buffer length is fixed at
        /// 13.
        /// </summary>
        public override void 덷(System.IO.Stream a, int b = 14)
        {
            this.TextCodePage.Read(a);
            byte[] raw;
            global::덷.RecordStreamHelper.덷(a, out raw, 13);
            string s = global::덷.RecordStreamHelper.덷(raw, (int)this.TextCodePage.Value);
            // Text starts from d.hb.돏(), and only characters that are neither '?' nor ' ' are
            // appended, so a decoded "AB 12?" adds "AB12".
            this.Text = d.hb.돏();
            for (int i = 0; i < s.Length; ++i)
            {
                if (s[i] != '?' && s[i] != ' ')
                {
                    this.Text += s[i];
                }
            }
        }
        public string Text = string.Empty;
        public string ua => Text;
        public override string ToString()
        {
            return this.Text;
        }
    }


    class VehicleRegistrationIdentification : global::덷.StreamRecord
    {
        [lornerex.NorvaBex.Tools.bbTreezNode("VehicleRegistrationNation", true, " = ")]
        public NationNumeric Nation;
        [lornerex.NorvaBex.Tools.bbTreezNode("VehicleRegistrationNumber", true, " = ")]
        public VehicleRegistrationNumber Number;
        public VehicleRegistrationIdentification()
        {
            this.Nation = new NationNumeric();
            this.Number = new VehicleRegistrationNumber();
        }
        public void CopyFrom(VehicleRegistrationIdentification a)
        {
            this.Nation.CopyFrom(a.Nation);
            this.Number.CopyFrom(a.Number);
        }
        /// <summary>
        /// b is ignored here as well; the nation byte comes before the number in the stream.
        /// </summary>
        public override void 덷(System.IO.Stream a, int b = 15)
        {
            this.Nation.Read(a);
            this.Number.덷(a, 14);
        }

        public override string ToString()
        {
            // Joins GetCode's result, d.hb.뎾() and the number text, then applies
            // Canonicalize_UpperCase and Canonicalize_RemoveWhiteSpaces to the whole string.
            return (this.Nation.GetCode() + d.hb.뎾() + this.Number).Canonicalize_UpperCase().Canonicalize_RemoveWhiteSpaces();
        }
    }
}
