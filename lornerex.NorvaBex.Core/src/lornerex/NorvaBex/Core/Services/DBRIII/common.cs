// Keywords and messages of the DBR-00 terminal dialogue: the closing "ok" and its answer are
// the ones the service channel uses (SVC_SendCommand); every other entry is its own name (the
// texts are not in the dump).
namespace lornerex.NorvaBexCore.Services.CitackyPC
{
    internal static class common
    {
        /// <summary>Closes an exchange with the terminal.</summary>
        public const string cDBR_ATA = "ok";

        /// <summary>The start of the terminal's answer to cDBR_ATA.</summary>
        public const string cDBR_AS_ = "ok";

        public const string cDBR00ERR = nameof(cDBR00ERR);
        public const string cDBR_AUTH_OK = nameof(cDBR_AUTH_OK);
        public const string cDBR_CARD = nameof(cDBR_CARD);
        public const string cDBR_CARD_OK = nameof(cDBR_CARD_OK);
        public const string cDBR_LEN_FORMAT = nameof(cDBR_LEN_FORMAT);
        public const string cERR_AUTH = nameof(cERR_AUTH);
        public const string cERR_CARD = nameof(cERR_CARD);
        public const string cERR_CARD_END = nameof(cERR_CARD_END);
        public const string cERR_REQUEST = nameof(cERR_REQUEST);
        public const string cMSG_ATR = nameof(cMSG_ATR);
        public const string cMSG_AUTH_OK = nameof(cMSG_AUTH_OK);
        public const string cMSG_CARD = nameof(cMSG_CARD);
        public const string cMSG_CARD_PROTOCOL = nameof(cMSG_CARD_PROTOCOL);
        public const string cMSG_COMMAND = nameof(cMSG_COMMAND);
        public const string cMSG_DBR_UNLOCK = nameof(cMSG_DBR_UNLOCK);
        public const string cMSG_DONE = nameof(cMSG_DONE);
        public const string cMSG_READER = nameof(cMSG_READER);
        public const string cMSG_READER_PROTOCOL = nameof(cMSG_READER_PROTOCOL);
        public const string cREQ_APDU = nameof(cREQ_APDU);
        public const string cREQ_END = nameof(cREQ_END);
    }
}
