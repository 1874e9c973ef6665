/*
 * Reads card holder identification data. E0Date reads a two-byte year and a one-byte month and day
 * and builds a DateTime from them. Iec1HolderSurname reads two bytes as hex text. The Iec1 and
 * workshop holder classes chain these readers with name and address readers in a fixed order.
 */
using System;
using lornerex.NorvaBex.Tools;
using System.IO;

namespace lornerex.NorvaBex.Core.Gen2
{
    /// <summary>
    /// 数据不规范日期格式
    /// </summary>
    class E0Date
    {
        public ushort 年;
        public byte 月;
        public byte 日;

        /// <summary>
        /// Each part is formatted with SystemData.stringFormater_Hex, and the resulting text is
        /// parsed as a decimal integer by Convert.ToInt32. Any failure returns DateTime.MinValue
        /// instead of throwing, for example text that is not a decimal number or a month of 0 or
        /// 13.
        /// </summary>
        public DateTime getDateTime()
        {
            DateTime dt;
            try
            {
                string year = 年.ToString(SystemData.stringFormater_Hex);
                string month = 月.ToString(SystemData.stringFormater_Hex);
                string day = 日.ToString(SystemData.stringFormater_Hex);

                int i_year = (Convert.ToInt32(year));
                int i_month = (Convert.ToInt32(month));
                int i_day = (Convert.ToInt32(day));

                dt = new DateTime(i_year, i_month, i_day);
            }
            catch
            {
                dt = DateTime.MinValue;
            }

            return dt;
        }

        public void readFromStream(Stream stream)
        {
            年 = Gen2Util.readFromStream_uint16(stream);
            Gen2Util.readFromStream(stream, out 月);
            Gen2Util.readFromStream(stream, out 日);
        }

        public override string ToString()
        {
            // Goes through getDateTime, so a date that cannot be built prints as
            // DateTime.MinValue.
            return this.getDateTime().ToString();
        }
    }

    class Iec1HolderSurname
    {
        public void readFromStream(Stream stream)
        {
            byte[] temp;
            Gen2Util.readFromStream(stream, out temp, 2);
            holderSurname = Gen2Util.toHex(temp, -1);
        }

        public override string ToString()
        {
            return holderSurname;
        }

        public string holderSurname = string.Empty;//2
    }

    class E0509_CardHolderIdentification_Iec1
    {
        [bbTreezNode("CardHolderName", false, " = ")]
        public CardHolderName cardHolderName = new CardHolderName();

        [bbTreezNode("CardHolderBirthDate", true, " = ")]
        public E0Date cardHolderBirthDate = new E0Date();        //4

        [bbTreezNode("CardHolderPreferredLanguage", true, " = ")]
        public Iec1HolderSurname cardHolderPreferredLanguage = new Iec1HolderSurname();

        public void readFromStream(Stream stream)
        {
            cardHolderName.readFromStream(stream);
            cardHolderBirthDate.readFromStream(stream);        //4
            // The preferred language is read through Iec1HolderSurname, so it is stored as the hex
            // text of two bytes.
            cardHolderPreferredLanguage.readFromStream(stream);        //2
        }
    }

    class E0509_WorkshopCardHolderIdentification
    {
        /// <summary>
        /// Reads the workshop name, address, holder name and the two-byte hex value in that order.
        /// Unlike the Iec1 variant, it reads no birth date.
        /// </summary>
        public void readFromStream(Stream stream)
        {
            workshopName.readFromStream(stream);
            workshopAddress.readFromStream(stream);
            cardHolderName.readFromStream(stream);
            cardHolderPreferredLanguage.readFromStream(stream);
        }

        public NameString workshopName = new NameString();
        public AddressString workshopAddress = new AddressString();
        public CardHolderName cardHolderName = new CardHolderName();
        public Iec1HolderSurname cardHolderPreferredLanguage = new Iec1HolderSurname();
    }
}
