using System;
using System.Text;

namespace lornerex.NorvaBex.Core.Services
{
    /// <summary>
    /// Reads the record stream TachographCardDownloader writes (file ID, type, length, content)
    /// far enough to name the download: the card number from the identification file (0520) of
    /// either generation.
    /// </summary>
    public class bbgCardParser
    {
        private string cardNumber;
        private readonly DateTime downloaded = DateTime.UtcNow;

        public static bbgCardParser Parse(byte[] data)
        {
            bbgCardParser parser = new bbgCardParser();
            int offset = 0;
            while (offset + 5 <= data.Length)
            {
                ushort fileId = (ushort)((data[offset] << 8) | data[offset + 1]);
                byte type = data[offset + 2];
                int length = (data[offset + 3] << 8) | data[offset + 4];
                offset += 5;
                if (offset + length > data.Length) break;
                // Data records only (types 0 and 2); the card number follows the issuing state.
                if (fileId == TachographCardDownloader.FileIdentification &&
                    (type == TachographCardDownloader.TypeDataG1 || type == TachographCardDownloader.TypeDataG2) &&
                    length >= 17 && parser.cardNumber == null)
                {
                    parser.cardNumber = Encoding.Latin1.GetString(data, offset + 1, 16).Trim();
                }
                offset += length;
            }
            return parser;
        }

        /// <summary>The file name of the card download: time of reading and card number.</summary>
        public string GetUnparsed()
        {
            string name = "C_" + this.downloaded.ToString("yyyyMMdd_HHmm", System.Globalization.CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(this.cardNumber)) name += "_" + this.cardNumber;
            return name + ".ddd";
        }
    }
}
