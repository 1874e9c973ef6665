namespace lornerex.NorvaBex;

/// <summary>State of a report as its status button shows it (<see cref="App.AppTheme.GetResIcon"/>).</summary>
internal enum bbReportStatus
{
  None,
  Opened,
  ExportingZip,
}
