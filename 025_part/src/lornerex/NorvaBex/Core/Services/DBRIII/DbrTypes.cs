using System;
using System.Collections.Generic;
using System.Text;

namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    public static class DbrTypes
    {
        /// <summary>
        /// The download command the unit runs against its tachograph once the company card has
        /// authenticated it: the transfer requests (TREP) of the VU download protocol in order,
        /// 01 overview, 02 activities of a day (with the day as TimeReal), 03 events and faults,
        /// 04 detailed speed, 05 technical data, 06 a card in slot 1 or 2.
        /// </summary>
        public class FinalCommand
        {
            private readonly List<byte[]> requests = new List<byte[]>();
            private readonly string text;

            public FinalCommand(bbDBRIII_Commander.GetDataCondition condition)
            {
                var sb = new StringBuilder();
                if (condition.Overwiev) { requests.Add(new byte[] { 0x01 }); sb.Append("OV "); }
                if (condition.HasRange)
                {
                    for (DateTime day = condition.DayStart; day <= condition.DayEnd; day = day.AddDays(1))
                    {
                        var request = new byte[5];
                        request[0] = 0x02;
                        TachoData.Vu.TimeReal.ToBytes(day).CopyTo(request, 1);
                        requests.Add(request);
                    }
                    sb.Append("AC ").Append(condition.DayStart.ToString("yyyy-MM-dd")).Append("..").Append(condition.DayEnd.ToString("yyyy-MM-dd")).Append(' ');
                }
                if (condition.Events) { requests.Add(new byte[] { 0x03 }); sb.Append("EF "); }
                if (condition.Speed) { requests.Add(new byte[] { 0x04 }); sb.Append("SP "); }
                if (condition.Technical) { requests.Add(new byte[] { 0x05 }); sb.Append("TD "); }
                if (condition.Slot1) { requests.Add(new byte[] { 0x06, 0x01 }); sb.Append("C1 "); }
                if (condition.Slot2) { requests.Add(new byte[] { 0x06, 0x02 }); sb.Append("C2 "); }
                text = sb.ToString().TrimEnd();
            }

            public byte[] ToBytes()
            {
                var bytes = new List<byte>();
                foreach (var request in requests) bytes.AddRange(request);
                return bytes.ToArray();
            }

            public override string ToString() => text;
        }
    }
}
