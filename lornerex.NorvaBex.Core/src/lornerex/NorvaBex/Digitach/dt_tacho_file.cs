using System;
using System.Collections.Generic;
using System.Text;

namespace lornerex.NorvaBex.Digitach
{
    /// <summary>
    /// A tachograph file read from its download (records of file ID, type, length and content, as
    /// TachographCardDownloader writes them): a card file when it holds the card's application
    /// identification (0501), otherwise none.
    /// </summary>
    public class dt_tacho_file
    {
        public static dt_tacho_file ReadTachoFile(byte[] data)
        {
            var files = new Dictionary<(ushort, byte), byte[]>();
            int offset = 0;
            while (offset + 5 <= data.Length)
            {
                ushort fileId = (ushort)((data[offset] << 8) | data[offset + 1]);
                byte type = data[offset + 2];
                int length = (data[offset + 3] << 8) | data[offset + 4];
                offset += 5;
                if (offset + length > data.Length) break;
                files.TryAdd((fileId, type), data.AsSpan(offset, length).ToArray());
                offset += length;
            }
            if (!files.ContainsKey((0x0501, 0)) && !files.ContainsKey((0x0501, 2))) return null;
            return new dt_card_file(files);
        }
    }

    /// <summary>A driver card file: its first (Tachograph) and second generation (Tachograph_G2) data, and when it was downloaded.</summary>
    public class dt_card_file : dt_tacho_file
    {
        public dt_card_application Tachograph { get; }
        public dt_card_application Tachograph_G2 { get; }

        /// <summary>The card's last download time (EF_Card_Download), or DateTime.MinValue.</summary>
        public DateTime Downloaded { get; } = DateTime.MinValue;

        internal dt_card_file(Dictionary<(ushort, byte), byte[]> files)
        {
            Tachograph = dt_card_application.Read(files, 0);
            Tachograph_G2 = dt_card_application.Read(files, 2);
            if ((files.TryGetValue((0x050E, 2), out byte[] download) || files.TryGetValue((0x050E, 0), out download)) && download.Length >= 4)
                Downloaded = dt_card_application.TimeReal(download, 0);
        }
    }

    /// <summary>The files of one card application (generation) that the DBR III company reads.</summary>
    public class dt_card_application
    {
        public dt_ef_identification EF_Identification { get; } = new dt_ef_identification();
        public dt_ef_driver_activity_data EF_Driver_Activity_Data { get; } = new dt_ef_driver_activity_data();

        /// <summary>The application whose records have this data type (0 first generation, 2 second), or null without its identification file.</summary>
        internal static dt_card_application Read(Dictionary<(ushort, byte), byte[]> files, byte type)
        {
            if (!files.TryGetValue((0x0520, type), out byte[] identification) || identification.Length < 65) return null;
            var application = new dt_card_application();
            // CardIdentification: issuing state (1), card number (16: driver identification 14,
            // replacement index 1, renewal index 1), authority (36), issue (4), validity begin (4), expiry (4).
            var id = application.EF_Identification;
            id.Card_Identification.Card_Number = new dt_text(Encoding.Latin1.GetString(identification, 1, 14).Trim());
            id.Card_Identification.Card_Replacement_Index = (char)identification[15];
            id.Card_Validity.Expiry_Date = TimeReal(identification, 61);
            if (files.TryGetValue((0x0504, type), out byte[] activity) && activity.Length >= 12)
            {
                // Oldest day record pointer, then the cyclic buffer; a day record starts with the
                // previous and own length (2 + 2) and the day (TimeReal).
                int oldest = (activity[0] << 8) | activity[1];
                if (4 + oldest + 8 <= activity.Length)
                    application.EF_Driver_Activity_Data.HistoricData.FirstSwipe = TimeReal(activity, 4 + oldest + 4);
            }
            return application;
        }

        internal static DateTime TimeReal(byte[] data, int offset)
        {
            uint seconds = (uint)((data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3]);
            return DateTime.UnixEpoch.AddSeconds(seconds);
        }
    }

    public class dt_ef_identification
    {
        public dt_card_identification Card_Identification { get; } = new dt_card_identification();
        public dt_card_validity Card_Validity { get; } = new dt_card_validity();
    }

    public class dt_card_identification
    {
        public dt_text Card_Number { get; set; } = new dt_text(string.Empty);
        public char Card_Replacement_Index { get; set; }
    }

    public class dt_card_validity
    {
        public DateTime Expiry_Date { get; set; }
    }

    public class dt_ef_driver_activity_data
    {
        public dt_historic_data HistoricData { get; } = new dt_historic_data();
    }

    public class dt_historic_data
    {
        /// <summary>The day of the oldest activity record the card holds.</summary>
        public DateTime FirstSwipe { get; set; } = DateTime.MinValue;
    }

    /// <summary>A text field of a card record.</summary>
    public class dt_text
    {
        private readonly string text;
        public dt_text(string text) { this.text = text; }
        public string GetText() => text;
        public override string ToString() => text;
    }
}
