using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Reflection;
using Xunit;

// Engine, CacheManager, ViewUtilities and the DataDirectory are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeldeVik.NoBrainer.Sample.Tests
{
    /// <summary>
    /// A fresh SQLite file made from the sample's Schema.sql, where the "NoBrainer" connection string points.
    /// </summary>
    static class TestDatabase
    {
        public static void Create()
        {
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            AppDomain.CurrentDomain.SetData("DataDirectory", directory);
            // Mono's System.Web, once used in a secondary AppDomain such as xunit's, sends ConfigurationManager to the
            // machine's web.config only: give it back the test assembly's own configuration.
            var clientConfiguration = Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true);
            typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, clientConfiguration);
            var settings = ConfigurationManager.ConnectionStrings["NoBrainer"];
            using (var connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection())
            {
                connection.ConnectionString = settings.ConnectionString;
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql"));
                command.ExecuteNonQuery();
            }
        }
    }
}
