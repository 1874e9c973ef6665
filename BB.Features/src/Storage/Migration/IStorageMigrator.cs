/*
 * Runs a storage migration through Migrate.
 */
namespace BB.Features.Storage.Migration
{
	public interface IStorageMigrator
	{
		void Migrate();
	}
}
