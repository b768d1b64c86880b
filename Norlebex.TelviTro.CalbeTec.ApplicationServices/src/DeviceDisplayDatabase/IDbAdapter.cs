namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase
{
    /// <summary>
    /// Queries the product database (DB\ProductDB.db).
    /// </summary>
    public interface IDbAdapter
    {
        /// <summary>
        /// The first row of the query, or null.
        /// </summary>
        IDeviceDisplayContent Select(string query);
    }
}
