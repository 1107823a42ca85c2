/*
 * Reads an INI-style file into a list of database sections, picks the default section named by a
 * DataBase= line outside them, and checks whether that default can be reached. The constructor
 * runs the whole parse, so Databases, DefaultDatabase and DefaultServerName are set once the
 * object exists. When the default name matches no section, both defaults remain null and both
 * availability checks return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace BeldaTor
{
    public class DatabaseConfig
    {
        public string SectionName { get; set; }
        public string ServerName { get; set; }
        public string Database { get; set; }
        public bool IntegratedLogin { get; set; }
        public string LogId { get; set; }
        public string LogPass { get; set; }
    }

    public class ConfigParser
    {
        public List<DatabaseConfig> Databases { get; private set; }
        public DatabaseConfig DefaultDatabase { get; private set; }
        public string DefaultServerName { get; private set; }

        /// <summary>
        /// A missing path throws FileNotFoundException before anything is read; a file with no
        /// [Database header leaves Databases empty.
        /// </summary>
        public ConfigParser(string filePath)
        {
            Databases = new List<DatabaseConfig>();

            if (File.Exists(filePath))
            {
                ParseConfig(filePath);
            }
            else
            {
                throw new FileNotFoundException($"Le fichier de configuration '{filePath}' n'a pas été trouvé.");
            }
        }

        private void ParseConfig(string filePath)
        {
            string[] lines = File.ReadAllLines(filePath);

            // The open section: set by a [Database header, then added to Databases at the next
            // such header, at a [Settings] line or at the end of the file.
            DatabaseConfig currentDatabase = null;
            // Set only by a DataBase= line met while no section is open. The prefix test is
            // case-sensitive, and the value is the text between the first and second '=', so
            // DataBase=Main=x gives Main.
            string defaultDatabaseName = null;

            foreach (string line in lines)
            {
                if (string.IsNullOrWhiteSpace(line))
                    continue;

                // Brackets are stripped, so [Database2] is named Database2. Other headers do not
                // close the open section, so keys after them still go into it.
                if (line.Trim().StartsWith("[Database"))
                {
                    if (currentDatabase != null)
                    {
                        Databases.Add(currentDatabase);
                    }

                    // Extraction du nom de la section
                    currentDatabase = new DatabaseConfig
                    {
                        SectionName = line.Trim().Trim('[', ']')
                    };
                }
                else if (line.Trim().StartsWith("[Settings]"))
                {
                    // Sortie de la zone des Database, ajout de la dernière base
                    if (currentDatabase != null)
                    {
                        Databases.Add(currentDatabase);
                        currentDatabase = null;
                    }
                }
                else if (currentDatabase != null)
                {
                    // Split at the first '=' only, so a value may itself contain '='.
                    string[] keyValue = line.Split(new[] { '=' }, 2);
                    // Lines without '=' are ignored. Keys match case-insensitively, unknown keys
                    // are skipped, and a repeated key keeps its last value.
                    if (keyValue.Length == 2)
                    {
                        switch (keyValue[0].Trim().ToLower())
                        {
                            case "servername":
                                currentDatabase.ServerName = keyValue[1].Trim();
                                break;
                            case "database":
                                currentDatabase.Database = keyValue[1].Trim();
                                break;
                            case "integratedlogin":
                                // Only the exact text 1 enables integrated login; true or 01 leave
                                // it false.
                                currentDatabase.IntegratedLogin = keyValue[1].Trim() == "1";
                                break;
                            case "logid":
                                currentDatabase.LogId = keyValue[1].Trim();
                                break;
                            case "logpass":
                                currentDatabase.LogPass = keyValue[1].Trim();
                                break;
                        }
                    }
                }
                else if (line.Trim().StartsWith("DataBase="))
                {
                    // Lecture de la base par défaut
                    defaultDatabaseName = line.Split('=')[1].Trim();
                }
            }

            // Ajout de la dernière base si elle est encore en cours de traitement
            if (currentDatabase != null)
            {
                Databases.Add(currentDatabase);
            }

            // Identification de la base de données par défaut et du serveur associé
            DefaultDatabase = Databases.FirstOrDefault(db => db.SectionName.Equals(defaultDatabaseName ?? "", StringComparison.OrdinalIgnoreCase));
            // The match is case-insensitive on the whole section name and takes the first of any
            // duplicates, so DataBase=database1 selects [Database1]. With no match, only a warning
            // is printed.
            if (DefaultDatabase != null)
            {
                DefaultServerName = DefaultDatabase.ServerName;
            }
            else
            {
                Console.WriteLine($"Attention : La base de données par défaut 'Database {defaultDatabaseName}' n'a pas été trouvée dans les sections.");
            }

        }


    /// <summary>
    /// Tests reachability with an ICMP ping. It returns true only on a Success reply, and false
    /// when no default server is known or a PingException is thrown.
    /// </summary>
    public bool IsServerAvailableBis()
        {
            if (string.IsNullOrEmpty(DefaultServerName))
                return false;

            using (Ping ping = new Ping())
            {
                try
                {
                    PingReply reply = ping.Send(DefaultServerName);
                    return reply.Status == IPStatus.Success;
                }
                catch (PingException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Tests by opening a real SQL connection. Without a default section holding both a server
        /// and a database name, it returns false without connecting.
        /// </summary>
        public bool IsServerAvailable(int timeoutMs = 30000)
        {
            if (string.IsNullOrEmpty(DefaultServerName) || DefaultDatabase == null || string.IsNullOrEmpty(DefaultDatabase.Database))
                return false;

            string connectionString;

            if (DefaultDatabase.IntegratedLogin)
            {
                // Utilisation de l'authentification Windows
                connectionString = $"Server={DefaultServerName};Database={DefaultDatabase.Database};Integrated Security=True;Connection Timeout=30";
            }
            else
            {
                // Utilisation de l'authentification SQL
                // Without a LogId, the login is "av" followed by the Windows user name, e.g.
                // "avjdupont".
                string logId = !string.IsNullOrEmpty(DefaultDatabase.LogId) ? DefaultDatabase.LogId : "av"+ Environment.UserName;
                string logPass = !string.IsNullOrEmpty(DefaultDatabase.LogPass) ? DefaultDatabase.LogPass : "<default-db-password>";
                connectionString = $"Server={DefaultServerName};Database={DefaultDatabase.Database};User Id={logId};Password={logPass};Connection Timeout=30";
            }



            System.Data.SqlClient.SqlConnection connection = null;
            try
            {
                connection = new System.Data.SqlClient.SqlConnection(connectionString);
                // A successful Open is the whole test. Only SqlException becomes false, so other
                // exceptions reach the caller, and the finally block disposes the connection
                // either way.
                connection.Open();
                return true;
            }
            catch (System.Data.SqlClient.SqlException)
            {
                return false;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Dispose();
                }
            }
        }


    }
}
