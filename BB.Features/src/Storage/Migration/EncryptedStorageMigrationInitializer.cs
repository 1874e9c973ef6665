/*
 * Runs every registered storage migrator inside its constructor, in array order, so building this
 * initializer performs the migrations.
 */
using BB.Features.Composition.Infra;
using BB.Features.Storage.Migration;

namespace BB.Features.Storage.Migration
{
    internal sealed class EncryptedStorageMigrationInitializer : IRootScopeInitializer
    {
        public EncryptedStorageMigrationInitializer(IStorageMigrator[] migrators)
        {
            foreach (IStorageMigrator migrator in migrators)
            {
                migrator.Migrate();
            }
        }
    }
}
