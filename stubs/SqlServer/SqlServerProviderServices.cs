// Stand-in for SQL Server: EF's own SqlProviderServices writes the SQL, which runs on a
// MySqlCommand against MariaDB in MSSQL mode; only the insert's read-back of the new id is rewritten.
using MySqlConnector;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.SqlServer;

namespace SqlServer
{
    public class SqlServerProviderServices : DbProviderServices
    {
        public static readonly SqlServerProviderServices Instance = new SqlServerProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "2008";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SqlProviderServices.Instance.GetProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            DbCommand sqlCommand = SqlProviderServices.Instance.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            string text = sqlCommand.CommandText;
            if (text.StartsWith("INSERT"))
            {
                // SQL Server reads the new id back in the same batch; MariaDB needs its own names.
                text = text.Replace("\nSELECT", ";\nSELECT").Replace("@@ROWCOUNT", "ROW_COUNT()").Replace("scope_identity()", "LAST_INSERT_ID()");
            }
            MySqlCommand command = new MySqlCommand(text);
            foreach (DbParameter p in sqlCommand.Parameters)
            {
                command.Parameters.Add(new MySqlParameter { ParameterName = p.ParameterName, Value = p.Value, DbType = p.DbType });
            }
            return CreateCommandDefinition(command);
        }
    }
}
