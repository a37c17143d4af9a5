// Stand-in for Sepand.Infrastructure.Encryption.ConfigReader, the point-of-sale product's own
// reader of its encrypted Ras.cfg, which cannot be had here. It reads a plain file of its own
// format, one "key=value" a line (server, catalog, user, password, database), and decodes nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace Sepand.Infrastructure.Encryption
{
    public class ConfigReader
    {
        /// <summary>
        /// Reads the named file beside the program and hands back its values; a missing key gives
        /// an empty string.
        /// </summary>
        public void DecodeConfig(string fileName, out string databaseIp, out string catalog, out string userName, out string password, out string databaseName)
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName)))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
            databaseIp = values.GetValueOrDefault("server", "");
            catalog = values.GetValueOrDefault("catalog", "");
            userName = values.GetValueOrDefault("user", "");
            password = values.GetValueOrDefault("password", "");
            databaseName = values.GetValueOrDefault("database", "");
        }
    }
}
