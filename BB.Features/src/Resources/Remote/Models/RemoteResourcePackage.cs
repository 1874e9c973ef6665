/*
 * Remote resource for one package archive whose local file path and download URL are computed on
 * each read by delegates given at construction.
 */
using System;
using System.Diagnostics;
using RemoteResources;

namespace BB.Features.Resources.Remote.Models
{
    [DebuggerDisplay("Id = {BundleId}")]
public class RemoteResourcePackage : RemoteResource<string>, ICanClone<RemoteResourcePackage>
{
	private const string PackageName = "package.bip";

	private readonly Func<string, string, string, string> _resolveResource;
	private readonly Func<string, string> _resolveRelativePath;
	
	public string ResourceBundleId;
	public string Version;

	public RemoteResourcePackage(Func<string, string, string, string> resolveResource, Func<string, string> resolveRelativePath)
	{
		_resolveResource = resolveResource;
		_resolveRelativePath = resolveRelativePath;
	}

	public string ContentPath => _resolveRelativePath(BundleId);

	public override string FileName
	{
		get
		{
			var contentPath = ContentPath;

			// A null or empty content path gives "package.bip"; a path "a/b" gives
			// "a/b/package.bip".
			return string.IsNullOrEmpty(contentPath)
				? PackageName
				: $"{contentPath}/{PackageName}";
		}
	}

	/// <summary>
	/// Built by the injected resolver from BundleId, Version and the fixed archive name.
	/// </summary>
	public override string Url => _resolveResource(BundleId, Version, PackageName);

	#region ICanClone<RemoteResourcePackage>

	public RemoteResourcePackage Clone()
	{
		// Shallow copy: the clone shares the same resolver delegates.
		return (RemoteResourcePackage) MemberwiseClone();
	}

	#endregion
}
}
