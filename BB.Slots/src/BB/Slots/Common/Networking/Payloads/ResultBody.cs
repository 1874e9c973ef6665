/*
 * Result envelope: a success flag and the spin result data.
 */
using BB.Slots.Common.Networking.Models;

namespace BB.Slots.Common.Networking.Payloads
{
    public class ResultBody
    {
        public bool success;
        public SpinResultDataModel data;
    }
}
