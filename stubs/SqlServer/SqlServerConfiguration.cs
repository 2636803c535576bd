// Stand-in for SQL Server: registers MySqlConnector and SqlServerProviderServices under one
// invariant name; App.config names this class as EF's code configuration.
using MySqlConnector;
using System.Data.Entity;

namespace SqlServer
{
    public class SqlServerConfiguration : DbConfiguration
    {
        public SqlServerConfiguration()
        {
            SetProviderFactory("SqlServer.StandIn", MySqlConnectorFactory.Instance);
            SetProviderServices("SqlServer.StandIn", SqlServerProviderServices.Instance);
        }
    }
}
