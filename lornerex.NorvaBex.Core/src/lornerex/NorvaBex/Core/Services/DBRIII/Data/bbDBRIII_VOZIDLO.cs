using System;

namespace lornerex.NorvaBex.Core.Services.DBRIII.Data
{
    public class bbDBRIII_VOZIDLO
    {
        //VARCHAR2 (61 BYTE)	ID	      PK	STRING	61	FIRMA   _ID | VOZIDLO    _ID
        //INTEGER	            DBR_INDEX		    UINT	-1	
        //VARCHAR2 (15 BYTE)	DBR_RZ		        STRING	15	
        //VARCHAR2 (17 BYTE)	DBR_VIN		        STRING	17	
        //DATE	                DAT_LAST_DWL		DATETIME	
        //INTEGER	            ERRORS		        INTEGER	0	

        public string ID { get; set; }                // varchar(61) not null    // key: FIRMA_ID|VOZIDLO_ID
        /// <summary>
        /// Holds an unsigned 16-bit number, so valid values are 0..65535. It is stored in an int
        /// column.
        /// </summary>
        public int DBR_INDEX { get; set; }            // int                     // cislo v DBRestartu (UINT16)
        public string DBR_RZ { get; set; }                // Varchar2(15)            // Registraci znacka v DBRestartu
        public string DBR_VIN { get; set; }               // Varchar2(17)
        /// <summary>
        /// DateTime.MinValue means the vehicle has not been downloaded yet. Later downloads usually
        /// run up to this point.
        /// </summary>
        public DateTime DAT_LAST_DWL { get; set; } = DateTime.MinValue;   // datetime                // kdy byla staazena naposled; stahujeme vetsinou jen k DAT_LAST_DWL - tj. close_file - tj. EFCI CLOSE_FILE
        /// <summary>
        /// Stored as an int, not a bool: 1 selects T1, the default, and 0 selects T0.
        /// </summary>
        public int PROTOCOL_T0_T1 { get; set; } = 1;      // int                     // true - T1 (default), false - T0 
        public int ERRORS { get; set; }               // int                     // pocet poslednich po sobe jdoucich erroru v prubehu stahovani dat o aktualim vyberu
        public bool IGNORE { get; set; }                  // byte default '0'        // true - nestahuji
        public bool DRIVERCARD_IGNORE { get; set; }       // byte default '0'        // true - nestahuji data vztahujici se do karetu ridicu



    }
}
