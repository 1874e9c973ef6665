// The namespaces the API_DATABASE partials DriverCards and VehiclesByNumber import; they hold no types of their own.
namespace lornerex.App.Log { }
namespace lornerex.NorvaBex.API.BF { }
namespace lornerex.NorvaBex.Core.Networking { }
