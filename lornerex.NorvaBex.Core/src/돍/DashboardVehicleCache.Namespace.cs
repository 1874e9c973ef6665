// The namespace DashboardVehicleCache imports; it holds no type the cache uses.
namespace 돍 { }
