namespace ShellCore;

/// <summary>The kind of an import source (<c>ImportItem.Type</c>): 쯒 (ROOT, the default) a local folder, any other an SFTP server; 쯚 is marked in the list.</summary>
internal enum ImportSourceKind
{
	쯒,
	쯚
}
