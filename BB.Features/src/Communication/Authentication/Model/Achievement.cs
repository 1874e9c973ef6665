/*
 * An achievement's integer id and the date it was collected.
 */
using System;

namespace BB.Features.Communication.Authentication.Model
{
    public class Achievement
    {
        public int Id;
        public DateTime CollecteDate;
    }
}
