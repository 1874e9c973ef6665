/*
 * Holds a string-keyed map of event DTO arrays, either copied from a given dictionary or empty.
 */
using System;
using System.Collections.Generic;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.CityEvents
{
    public class CityEventsGroup
    {
        public CityEventsGroup(IDictionary<string, BlitzEventDto[]> dictionary)
        {
            // Because the dictionary is copied, later key changes in the source don't reach Group,
            // but the arrays themselves are still shared.
            Group = new Dictionary<string, BlitzEventDto[]>(dictionary);
        }

        public CityEventsGroup()
        {
            Group = new Dictionary<string, BlitzEventDto[]>();
        }


        public readonly Dictionary<String, BlitzEventDto[]> Group;
    }
}
