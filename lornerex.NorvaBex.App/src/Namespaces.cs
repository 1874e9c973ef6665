// Namespaces imported by the screens (GUI2, CompanyAdd); no type of them is used by those files.
namespace lornerex.App.Events { }
namespace lornerex.NorvaBex.API.Events { }
namespace lornerex.NorvaBex.API.Extensions { }
namespace lornerex.NorvaBex.API.Reports.DriverDetail { }
namespace lornerex.NorvaBex.App.Utils { }

namespace lornerex.NorvaBex.API.Constants
{
  /// <summary>Imported statically by GUI2/Localization_Extensions.cs; none of its members is read there.</summary>
  internal static class MessageConstants { }
}
