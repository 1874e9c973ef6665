// The namespaces the CZ and driver norm findings import (xs_DRVnorma*, kj_CZnorma009_D, xs_CZnorma009_6_3_M); they hold no types of their own.
namespace lornerex.NorvaBex.API.Tacho { }
namespace lornerex.NorvaBex.API.SmartCard { }
