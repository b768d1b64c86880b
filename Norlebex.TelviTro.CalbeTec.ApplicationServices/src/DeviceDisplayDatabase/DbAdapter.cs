/*
 * Runs a query against the SQLite product database next to the executing assembly and maps the
 * first row, if there is one, to display content.
 */
using Dapper;
using Norlebex.General.Core.Collections;
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase
{
    public class DbAdapter : IDbAdapter
    {
        readonly string _connectionString = $"Data Source={ Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location ), "DB\\ProductDB.db" ) };Version=3;";
        public IDeviceDisplayContent Select(string query)
        {
            using (IDbConnection cnn = new SQLiteConnection(_connectionString))
            {
                // Opens a new connection for each call. Dapper builds each row through the
                // constructor whose parameters match the selected columns.
                var output = cnn.Query<DeviceDisplayContent>(query).ToList();
                return output.IsNullOrEmpty() ? null : output.First();
            }
        }
    }
}
