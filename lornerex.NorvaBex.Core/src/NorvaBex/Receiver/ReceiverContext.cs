// The dashboard monitor's names for the parts of the core it runs on: its context is the core 돝,
// its collectors are the core's dashboard caches and its status collector the core's Dashboard.
global using ReceiverContext = global::돛.돝;
global using DriverCollector = global::돛.DashboardDriverCache;
global using VehicleCollector = global::돛.DashboardVehicleCache;
global using CompanyCollector = global::돛.CompanyDashboardCache;
global using ReportCollector = global::돛.PerformanceMonitor;
global using MessageCollector = global::돛.LogMessageCache;
global using StatusCollector = global::돛.Dashboard;
