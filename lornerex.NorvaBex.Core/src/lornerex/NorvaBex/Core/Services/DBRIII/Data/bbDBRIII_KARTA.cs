using System;

namespace lornerex.NorvaBex.Core.Services.DBRIII.Data
{
    public class bbDBRIII_KARTA
    {
        /// <summary>
        /// Composite key of the company ID and the card ID, joined with '|'.
        /// </summary>
        public string ID { get; set; }                // FIRMA_ID|KARTA_ID
        public string CISLOKARTY { get; set; }            // Varchar2(16)            // realne cislo z karty!
        public string RIDIC { get; set; }                 // Varchar2(64)            // jmeno a prijmeni ridice
        public bool IGNORE { get; set; }                  // byte default '0'        // true - nestahuji
        /// <summary>
        /// DateTime.MinValue stands for a null column: the card has never been downloaded or has no
        /// download scheduled.
        /// </summary>
        public DateTime LAST_CARD_DOWNLOAD { get; set; } = DateTime.MinValue;     // datetime null           // kdy byla staazena naposled
        public DateTime NEXT_CARD_DOWNLOAD { get; set; } = DateTime.MinValue;     // datetime null
    }

}
