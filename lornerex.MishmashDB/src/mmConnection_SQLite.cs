using System.Data;
using System.Threading.Tasks;
using System;
using Microsoft.Data.Sqlite;

namespace lornerex.MishmashDB;

public class mmConnection_SQLite : mmConnection
{
    /// <summary>
    /// Shown until a real ID is set. The constructor always replaces it.
    /// </summary>
    private string databaseID = "??";
    public override string DatabaseID{ get{ return databaseID; } }
    private SqliteConnection? _connection = null;
    internal SqliteConnection? Connection =>_connection ;

    private SqliteTransaction? _transaction = null;
    internal SqliteTransaction? Transaction => _transaction;

    private bool _disposed = false;

    public override bool HasActiveTransaction
    {
        get { return _transaction != null; }
    }

    /// <summary>
    /// Create a connection to sqlite.
    /// It will automatically open the connection and execute 
    /// "PRAGMA foreign_keys = ON; PRAGMA journal_mode = WAL; PRAGMA synchronous = NORMAL;" 
    /// Hint: Use mmDB.Open() whenver possible to connect several databases
    /// mmDB.Current.DBMS... does all for you, searches needed env-vars and so on, so you can focus on real application logic
    /// </summary>
    /// <param name="databaseID">Your ID for database (will apear in logging)</param>
    /// <param name="connectionString">ADO.Net connectionstring -> "Data Source=DBFilename;"</param>
    internal mmConnection_SQLite( string databaseID, string connectionString )
    {
        this.databaseID = databaseID;
        // The connection is only created here, not opened. OpenAsync must run before commands are
        // executed.
        _connection = new SqliteConnection(connectionString);            
    }

    /// <summary>
    /// Open a connection to sqlite (only needed if not yet done or closed)
    /// It will automatically open the connection and execute 
    /// "PRAGMA foreign_keys = ON; PRAGMA journal_mode = WAL; PRAGMA synchronous = NORMAL;" 
    /// </summary>
    /// <returns>awaitble task (or .Wait() for sync)</returns>
    public override async Task OpenAsync()
    {
        ThrowIfDisposed();

        if ( _connection.State != System.Data.ConnectionState.Open )
        {
            await _connection.OpenAsync();

            // Enable foreign keys for cascade deletes
            using (var pragmaCmd = _connection.CreateCommand())
            {
                pragmaCmd.CommandText = "PRAGMA foreign_keys = ON; PRAGMA journal_mode = WAL; PRAGMA synchronous = NORMAL;";
                await pragmaCmd.ExecuteNonQueryAsync();
            }
        }
    }

    /// <summary>
    /// Begin a transaction for batch operations (only needed before command-execution)
    /// </summary>
    /// <returns>awaitble task (or .Wait() for sync)</returns>
    /// <exception cref="InvalidOperationException"></exception>
    public override async Task BeginTransactionAsync()
    {
        ThrowIfDisposed();

        // Only one transaction at a time is tracked. Nested calls are refused rather than stacked.
        if (_transaction != null)
        {
            throw new InvalidOperationException("Transaction is already active");
        }

        // This opens the connection on demand, so a caller can begin a transaction without calling
        // OpenAsync first.
        await OpenAsync();
        _transaction = (SqliteTransaction)await _connection.BeginTransactionAsync();
    }

    /// <summary>
    /// Commits a transaction
    /// </summary>
    /// <returns>awaitble task (or .Wait() for sync)</returns>
    /// <exception cref="InvalidOperationException"></exception>
    public override async Task CommitAsync()
    {
        ThrowIfDisposed();

        if (_transaction == null)
        {
            throw new InvalidOperationException("No active transaction to commit");
        }

        // The transaction is cleared only after a successful commit. If the commit throws, it
        // stays active, so a rollback is still possible.
        await _transaction.CommitAsync();
        _transaction.Dispose();
        _transaction = null;
    }

    /// <summary>
    /// Rollback a transaction
    /// </summary>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException"></exception>
    public override async Task RollbackAsync()
    {
        ThrowIfDisposed();

        if (_transaction == null)
        {
            throw new InvalidOperationException("No active transaction to rollback");
        }

        // As with commit, a failed rollback leaves _transaction set.
        await _transaction.RollbackAsync();
        _transaction.Dispose();
        _transaction = null;
    }

	/// <summary>
	/// Helper method to create command with active transaction (if any)
	/// </summary>
	/// <param name="sql"></param>
	/// <returns></returns> 
	internal SqliteCommand CreateCommand(string sql)
    {
        ThrowIfDisposed();

        // Commands are created on the shared connection. Attaching the active transaction is
        // needed because Microsoft.Data.Sqlite rejects commands on a connection that has a pending
        // transaction unless the command is enlisted in it.
        var command = new SqliteCommand(sql, _connection);

        if (_transaction != null)
        {
            command.Transaction = _transaction;
        }

        return command;
    }

    /// <summary>
    /// Async dispose (implementing IAsyncDisposable)
    /// </summary>
    /// <returns>awaitble task (or .Wait() for sync)</returns>
    protected override async ValueTask DisposeAsyncCore()
    {
        // The _disposed flag makes repeated dispose calls harmless.
        if (!_disposed)
        {
            if (_transaction != null)
            {
                try
                {
                    // A transaction still open at dispose is rolled back. Errors are swallowed so
                    // the connection is still released.
                    await _transaction.RollbackAsync();
                }
                catch { }
                _transaction.Dispose();
                _transaction = null;
            }

            _connection?.Dispose();
            _disposed = true;
        }
    }

    /// <summary>
    /// Sync dispose (implementing IDisposable)
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Resources are released only when disposing is true. Finalizer calls just go to the base
        // class.
        if (!_disposed && disposing)
        {
            if (_transaction != null)
            {
                try
                {
                    _transaction.Rollback(); 
                }
                catch { }
                _transaction.Dispose();
                _transaction = null;
            }

            _connection?.Dispose();
            _disposed = true;
        }
        // The base dispose runs in every case, even when this instance was already disposed.
        base.Dispose(disposing);
    }

}
