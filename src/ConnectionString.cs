/*
 * Builds Entity Framework connection strings for three SQL Server databases and keeps them in
 * static holders. SetConnectionString takes the Garnono string from app settings and decodes the
 * server, Sepand catalog and credentials from Ras.cfg. It then reuses that server and those
 * credentials with the SepandMiddleDatabaseName setting for the middle database. Each result gets
 * the System.Data.SqlClient provider and its model's embedded metadata, and is written into a
 * ConnectionStringDetail created by the static constructor. The getters return those same objects,
 * so SetConnectionString must run first, or their properties are still null.
 */
using System;
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using System.IO;
using System.Linq;

namespace Garnono.Hamgamsaz
{
    public static class ConnectionString
    {
        /// <summary>
        /// Creates each holder once, so the getters never return null. SetConnectionString only
        /// sets their properties, so a holder fetched before that call sees the new values
        /// afterwards.
        /// </summary>
        static ConnectionString()
        {
            ConnectionStringForSepand = new ConnectionStringDetail();
            ConnectionStringForGarnono = new ConnectionStringDetail();
            ConnectionStringForSepandMiddle = new ConnectionStringDetail();
        }

        #region Properties

        private static ConnectionStringDetail ConnectionStringForSepand { get; set; }
        private static ConnectionStringDetail ConnectionStringForGarnono { get; set; }
        private static ConnectionStringDetail ConnectionStringForSepandMiddle { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// آماده سازی پیغام دسترسی به دیتابیس
        /// </summary>
        public static void SetConnectionString()
        {
            string DatabaseIP = "";
            string DatabaseName = "";
            string UserName = "";
            string Password = "";

            string SepandDatabaseCatalog = "";
            string SepandDatabaseConnectionString = "";
            string SepandMiddleDatabaseConnectionString = "";
            // The catalog is the ';'-separated segment that starts with "initial catalog=", in any
            // case and with its spaces trimmed, less that prefix. Without one the name stays empty.
            string GarnonoDatabaseCatalog = ConfigurationManager.AppSettings["GarnonoConnectionString"].Split(';').Select(s => s.Trim()).FirstOrDefault(s => s.StartsWith("initial catalog=", StringComparison.OrdinalIgnoreCase))?.Substring("initial catalog=".Length);
            // Used unchanged as the Garnono provider connection string. If this setting is absent,
            // the Split in the statement above has already thrown on null.
            string GarnonoDatabaseConnectionString = ConfigurationManager.AppSettings["GarnonoConnectionString"];
            // The file is looked for in the application base directory. Without it the method
            // throws before any holder is changed, so earlier values stay.
            if (!File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ras.cfg")))
                throw new Exception("در مسیر نصب برنامه موجود نمی باشد RAS.cfg فایل");

            // Both names must be non-empty: the catalog parsed from the Garnono setting, and
            // SepandMiddleDatabaseName, which becomes the middle database's catalog.
            if (String.IsNullOrEmpty(GarnonoDatabaseCatalog) || String.IsNullOrEmpty(ConfigurationManager.AppSettings["SepandMiddleDatabaseName"]) == true)
                throw new Exception("لطفا نام دیتابیس پیوست و سپند - میانه را مشخص نمایید");
            // ConfigurationReader
            Sepand.Infrastructure.Encryption.ConfigReader configReader = new Sepand.Infrastructure.Encryption.ConfigReader();
            // Decodes Ras.cfg into server address, Sepand catalog, user name and password. The
            // Sepand and middle connection strings both use these values.
            configReader.DecodeConfig("Ras.cfg", out DatabaseIP, out SepandDatabaseCatalog, out UserName, out Password, out DatabaseName);
            SepandDatabaseConnectionString = @"data source=<ServerIP>;initial catalog=<Database>;persist security info=True;user id=<UserName>;password=<Password>;".Replace("<ServerIP>", DatabaseIP)
                                                                                                                                                             .Replace("<Database>", SepandDatabaseCatalog)
                                                                                                                                                             .Replace("<UserName>", UserName)
                                                                                                                                                             .Replace("<Password>", Password);
            // Same server and credentials as the Sepand string; only the catalog differs, taken
            // from the SepandMiddleDatabaseName setting.
            SepandMiddleDatabaseConnectionString = @"data source=<ServerIP>;initial catalog=<Database>;persist security info=True;user id=<UserName>;password=<Password>;".Replace("<ServerIP>", DatabaseIP)
                                                                                                                                                              .Replace("<Database>", ConfigurationManager.AppSettings["SepandMiddleDatabaseName"])
                                                                                                                                                              .Replace("<UserName>", UserName)
                                                                                                                                                              .Replace("<Password>", Password);

            // The builder joins provider, provider connection string and model metadata into one
            // entity connection string. Its ToString nests the SQL string as the quoted provider
            // connection string value.
            EntityConnectionStringBuilder SepandConnectionString = new EntityConnectionStringBuilder();
            SepandConnectionString.Provider = "System.Data.SqlClient";
            SepandConnectionString.ProviderConnectionString = SepandDatabaseConnectionString + "MultipleActiveResultSets=True;App=EntityFramework;";
            SepandConnectionString.Metadata = "res://*/DAL.Sepand.Model.SepandModel.csdl|res://*/DAL.Sepand.Model.SepandModel.ssdl|res://*/DAL.Sepand.Model.SepandModel.msl";
            // The catalog decoded from Ras.cfg, unlike the setting-based names stored for the
            // other two models.
            ConnectionStringForSepand.DatabaseName = SepandDatabaseCatalog;
            ConnectionStringForSepand.ModelConnectionString = SepandConnectionString.ToString();

            EntityConnectionStringBuilder GarnonoConnectionString = new EntityConnectionStringBuilder();
            GarnonoConnectionString.Provider = "System.Data.SqlClient";
            // The GarnonoConnectionString app setting is used as it stands. Its value must end
            // with ';', or the first added key runs into its last value.
            GarnonoConnectionString.ProviderConnectionString = GarnonoDatabaseConnectionString + "MultipleActiveResultSets=True;App=EntityFramework;";
            GarnonoConnectionString.Metadata = "res://*/DAL.Garnono.Model.GarnonoModel.csdl|res://*/DAL.Garnono.Model.GarnonoModel.ssdl|res://*/DAL.Garnono.Model.GarnonoModel.msl";
            // The catalog parsed above. It cannot be empty here, because the check above throws
            // when the setting has no initial catalog segment.
            ConnectionStringForGarnono.DatabaseName = GarnonoDatabaseCatalog;
            ConnectionStringForGarnono.ModelConnectionString = GarnonoConnectionString.ToString();


            EntityConnectionStringBuilder SepandMiddleConnectionString = new EntityConnectionStringBuilder();
            SepandMiddleConnectionString.Provider = "System.Data.SqlClient";
            SepandMiddleConnectionString.ProviderConnectionString = SepandMiddleDatabaseConnectionString + "MultipleActiveResultSets=True;App=EntityFramework;";
            SepandMiddleConnectionString.Metadata = "res://*/DAL.SepandGarnonoMiddle.Model.SepandGarnonoMiddelModel.csdl|res://*/DAL.SepandGarnonoMiddle.Model.SepandGarnonoMiddelModel.ssdl|res://*/DAL.SepandGarnonoMiddle.Model.SepandGarnonoMiddelModel.msl";
            // Read from the same setting that supplied the catalog in the middle connection
            // string, so the two agree.
            ConnectionStringForSepandMiddle.DatabaseName = ConfigurationManager.AppSettings["SepandMiddleDatabaseName"];
            ConnectionStringForSepandMiddle.ModelConnectionString = SepandMiddleConnectionString.ToString();

        }

        /// <summary>
        /// پیغام دسترسی به دیتابیس سپند
        /// </summary>
        /// <returns></returns>
        public static ConnectionStringDetail GetConnectionStringForSepand()
        {
            // Returns the shared holder itself, so a caller that changes its properties changes
            // them for every caller.
            return ConnectionStringForSepand;
        }

        /// <summary>
        /// پیغام دسترسی به دیتابیس پیوست
        /// </summary>
        /// <returns></returns>
        public static ConnectionStringDetail GetConnectionStringForGarnono()
        {
            return ConnectionStringForGarnono;
        }

        /// <summary>
        /// پیغام دسترسی به دیتابیس سپند - میانه
        /// </summary>
        /// <returns></returns>
        public static ConnectionStringDetail GetConnectionStringForSepandMiddle()
        {
            return ConnectionStringForSepandMiddle;
        }
        #endregion


    }

    /// <summary>
    /// Pairs a catalog name with the full Entity Framework connection string for one model.
    /// SetConnectionString fills both properties.
    /// </summary>
    public class ConnectionStringDetail
    {
        #region Properties
        public string DatabaseName { get; set; }
        public string ModelConnectionString { get; set; }
        #endregion
    }
}
