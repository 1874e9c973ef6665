/*
 * Immutable pair of a relative path and a hash with value equality: instances are equal when both
 * strings match ordinally. Null fields count as equal to each other and hash to zero.
 */
namespace BB.Features.Models
{
	public class ResourceInfoModel
	{
		public readonly string RelativePath;
		public readonly string Hash;

		public ResourceInfoModel(string relativePath, string hash)
		{
			RelativePath = relativePath;
			Hash = hash;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// Requiring the exact runtime type keeps a subclass instance from ever equaling a base
			// instance.
			return obj.GetType() == GetType() && Equals((ResourceInfoModel) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return ((RelativePath != null ? RelativePath.GetHashCode() : 0) * 397) ^ (Hash != null ? Hash.GetHashCode() : 0);
			}
		}

		protected bool Equals(ResourceInfoModel other)
		{
			return string.Equals(RelativePath, other.RelativePath) && string.Equals(Hash, other.Hash);
		}
	}
}
