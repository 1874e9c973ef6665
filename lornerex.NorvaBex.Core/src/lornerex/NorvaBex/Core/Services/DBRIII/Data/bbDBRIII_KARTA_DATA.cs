using System;

namespace lornerex.NorvaBex.Core.Services.DBRIII.Data
{
    public class bbDBRIII_KARTA_DATA
    {
        public string ID { get; set; }
        public DateTime DAT_DOWNLOAD { get; set; }        // datetime null           // kdy byla staazena naposled, nemuze byt null
        /// <summary>
        /// The column holds at most 8193 bytes. FILENAME joins company ID, card ID, company card
        /// number and file name with '|'.
        /// </summary>
        public byte[] DATA { get; set; }                  // raw(8193)               // obsah souboru, nejvetsi soubor EF_DRIVING_SPECIFIED_...
        public string FILENAME { get; set; }              // Varchar2(256)           // FIRMA_ID|KARTA_ID|HARDWERE_1_company_cardnumber|EF_DRIVING_SPECIFIED_PERIOD_EXTERNAL.T1
    }
}
