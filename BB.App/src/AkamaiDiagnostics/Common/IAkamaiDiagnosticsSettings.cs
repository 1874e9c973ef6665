namespace BB.App.AkamaiDiagnostics.Common
{
    public interface IAkamaiDiagnosticsSettings
    {
        bool IsEnabled { get; }
        string[] RequestPragmaHeaders { get; }
        string InfoServerUrl { get; }
    }
}
