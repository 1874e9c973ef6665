/*
 * Declares the collector of city event groups and selected city event groups from requests, plus a
 * bulk collect of selected groups.
 */
using System.Collections.Generic;
using BB.Features.Communication;

namespace BB.Features.CityEvents
{
    public interface ICityEventsUpdateProcessor :
       IRequestCollector<CityEventsGroup>,
       IRequestCollector<SelectedCityEventsGroup>
    {
        void Collect(IEnumerable<SelectedCityEventsGroup> selectedCityEvents);
    }
}
