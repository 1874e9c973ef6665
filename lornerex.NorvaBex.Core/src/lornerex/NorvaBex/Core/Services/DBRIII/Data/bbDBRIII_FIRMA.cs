namespace lornerex.NorvaBex.Core.Services.DBRIII.Data
{
    //PK 	STRING 	50 	ID

    //VARCHAR2 (50 BYTE)	ID
    //VARCHAR2 (128 BYTE)	NAME
    //NUMBER (1, 0)	    ENABLED
    //VARCHAR (50 BYTE)	SERVER_USER
    //VARCHAR (50 BYTE)	SERVER_PASSWORD
    //VARCHAR (50 BYTE)	COMPANY_CARD_NUMBER
    //VARCHAR (50 BYTE)	VEHICLE_PIN

    public class bbDBRIII_FIRMA
    {
        /// <summary>
        /// Primary key, a string of up to 50 bytes. ENABLED is stored as NUMBER(1,0) and read as a
        /// bool.
        /// </summary>
        public string ID { get; set; }
        public string NAME { get; set; }
        public bool ENABLED { get; set; }
        public string SERVER_USER { get; set; }
        public string SERVER_PASSWORD { get; set; }
        public string COMPANY_CARD_NUMBER { get; set; }
        public string VEHICLE_PIN { get; set; }

        public bbDBRIII_FIRMA() { }
    }
}
