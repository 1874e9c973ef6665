using System;

namespace lornerex.NorvaBex.Core.Services.DBRIII.Data
{
    public class bbDBRIII_VOZIDLO_DATA
    {
        //VARCHAR2 (1 BYTE)	    DATA		BLOB	1	
        //VARCHAR2 (1 BYTE)	    FILENAME		STRING	1	
        //DATE  	            DAT_DOWNLOAD		DATETIME	
        //DATE	                DAT_REQUEST		DATETIME	
        //NUMBER (1, 0)	        DOWNLOADED		BOOLEAN	0	
        //NUMBER (1, 0)	        IGNORE		        BOOLEAN	0	
        //INTEGER	            PERIOD		        INTEGER	0	
        //INTEGER	            ERRORS		        INTEGER	0

        public string ID { get; set; }
        /// <summary>
        /// The property is a non-nullable DateTime, so it cannot hold a null column. That case
        /// occurs when no T1 file exists.
        /// </summary>
        public DateTime DAT_DOWNLOAD { get; set; }        // datetime null           // kdy byla staazena naposled, nemuze byt null, neexistuje T1, pak to je null
        /// <summary>
        /// DateTime.MinValue means no request has been recorded.
        /// </summary>
        public DateTime DAT_REQUEST { get; set; } = DateTime.MinValue;      // datetime null
        public bool DOWNLOADED { get; set; }              // byte default '0'
        public bool IGNORE { get; set; }                  // byte default '0'        // true - nestahuji
        /// <summary>
        /// Valid range is 0..4.
        /// </summary>
        public int PERIOD { get; set; }               // int                     // 0..4
        public int ERRORS { get; set; }               // int                     // pocet poslednich po sobe jdoucich erroru v prubehu stahovani dat o aktualim vyberu - tj. zaznamen v TAGRASTAVY
        /// <summary>
        /// The column holds at most 8193 bytes. FILENAME is the company ID, vehicle ID and period
        /// file name joined with '|'.
        /// </summary>
        public byte[] DATA { get; set; }                  // raw(8193)               // obsah souboru, nejvetsi soubor EF_DRIVING_SPECIFIED_...
        public string FILENAME { get; set; }              // Varchar2(256)           // FIRMA_ID|VOZIDLO_ID|eventDownloads_period.name

    }
}
