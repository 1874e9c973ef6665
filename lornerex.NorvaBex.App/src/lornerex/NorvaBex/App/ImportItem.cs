/*
 * Holds one import source's settings and run state as a mutable property bag with defaults: a
 * local path, SFTP connection fields and the keys already sent.
 */
namespace lornerex.NorvaBex.App;

internal class ImportItem
{
	/// <summary>
	/// Each new instance gets a fresh random GUID unless a setter overwrites it. SftpPort defaults
	/// to 22, the standard SSH port.
	/// </summary>
	public string GUID { get; set; } = Guid.NewGuid().ToString();
	public ShellCore.ImportSourceKind Type { get; set; }
	public string Name { get; set; } = a.nj.쯪쮦();
	public string Path { get; set; } = a.nj.쮲();
	public bool Recursive { get; set; }
	public int SourceMode { get; set; }
	public string SftpServer { get; set; } = a.nj.쮲();
	public int SftpPort { get; set; } = 22;
	public string SftpUser { get; set; } = a.nj.쮲();
	public string SftpPassword { get; set; } = a.nj.쮲();
	public string SftpPath { get; set; } = a.nj.쯪쯮();
	public bool SftpDeleteAfter { get; set; }
	public DateTime LastRun { get; set; } = DateTime.MinValue;
	public List<string> SentKeys { get; set; } = [];
	public string LastError { get; set; } = a.nj.쮲();
}
