// Namespaces imported by Tag3Client/GUI/Dialog_DriverLoad.cs; no type of them is used there.
namespace lornerex.NorvaBex.Reports.GUI.DataSets { }
namespace lornerex.NorvaBex.Reports.GUI.DataSets.DataSet_DriverExpiry_DataTableAdapters { }
