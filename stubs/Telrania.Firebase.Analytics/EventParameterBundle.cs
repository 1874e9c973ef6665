// Stand-in for the Firebase analytics wrapper library (Telrania.Firebase.Analytics): an event's named parameters.
using System.Collections.Generic;

namespace Telrania.Firebase.Analytics
{
    /// <summary>
    /// The named parameters of one analytics event.
    /// </summary>
    public class EventParameterBundle : Dictionary<string, object>
    {
    }
}
