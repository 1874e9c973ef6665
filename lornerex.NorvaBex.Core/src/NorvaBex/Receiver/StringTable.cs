namespace NorvaBex.Receiver;

/// <summary>
/// The dashboard monitor's hidden-string table: each accessor returns its own name.
/// </summary>
internal sealed class StringTable
{
    public static StringTable Default { get; } = new StringTable();

    public string TaskName() => nameof(TaskName);
    public string StartedMessage() => nameof(StartedMessage);
    public string StoppedMessage() => nameof(StoppedMessage);
    public string ErrorPrefix() => nameof(ErrorPrefix);
    public string ErrorSource() => nameof(ErrorSource);
    public string Separator() => nameof(Separator);
    public string DateFormat() => nameof(DateFormat);
}
