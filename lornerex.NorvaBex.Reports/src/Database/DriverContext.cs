using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports.Data;
using lornerex.NorvaBex.Reports.Timeline;

namespace lornerex.NorvaBex.Database.Interface
{
   /// <summary>
   /// The stored context of a driver: where its objects sit and the raw data sources they hold.
   /// </summary>
   public class DriverContext
   {
      public string Url { get; set; } = "";
      public string Root { get; set; } = "";
      public List<DriverDataSource> DataSources { get; set; } = new();

      /// <summary>The stored parts of the driver, as the database layer reads them to delete the driver.</summary>
      public List<DriverDataSource> DataSourceInfoList { get; set; } = new();
      public DriverData DriverData { get; set; } = new();
      public List<DriverCard_Download> CardDownloadList { get; set; } = new();
      public object? MediaData { get; set; }
      public List<DriverDocument> DocumentList { get; set; } = new();
      public object? MediaCollection { get; set; }
      public MessageContext DriverMessageContext { get; set; } = new();

      /// <summary>Raw activities of every data source, cut to from..to.</summary>
      public List<ActivityInterval> BuildActivityIntervals(DateTime from, DateTime to)
      {
         var result = new List<ActivityInterval>();
         foreach (DriverDataSource source in DataSources)
            result.AddRange(ReportEvaluation.ToActivityIntervals(source.ActivitiesInternal.GetSortedActivities(), source.TimeEnd, from, to, ActivitySource.Raw));
         return result.OrderBy(a => a.From).ToList();
      }
   }
}
