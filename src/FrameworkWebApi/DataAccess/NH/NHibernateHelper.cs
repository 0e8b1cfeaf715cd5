/*
 * Builds and caches one NHibernate session factory per assembly and opens sessions from it.
 * GetSession records the assembly in a static field that GetSessionFactory and
 * GetFluentConfiguration then read. The factory is therefore built from that assembly's Fluent
 * mappings on first use and reused afterwards.
 */
using System.Collections.Concurrent;
using System.Configuration;
using System.Reflection;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NHibernate;
using NHibernate.Cfg;
using Configuration = NHibernate.Cfg.Configuration;

namespace FrameworkWebApi.DataAccess.NH
{
    internal static class NHibernateHelper
    {
        static private readonly ConcurrentDictionary<Assembly, ISessionFactory> _sessionFactories = new ConcurrentDictionary<Assembly, ISessionFactory>();
        /// <summary>
        /// Shared by all callers; each GetSession call overwrites it before the factory lookup.
        /// </summary>
        static private Assembly _assembly;

        private static readonly string _connectionTimeout = ConfigurationManager.AppSettings["CONNECTION_TIMEOUT"];

        public static ISession GetSession(Assembly assembly)
        {
            _assembly = assembly;

            ISessionFactory factory = GetSessionFactory();
            ISession session = factory.OpenSession();

            return session;
        }

        public static void EndSession(ISession session)
        {
            if (session != null)
            {
                session.Close();
                session.Dispose();
            }
        }

        static private ISessionFactory GetSessionFactory()
        {
            // GetOrAdd builds a factory only when the assembly has none, and the lambda ignores
            // its argument and reads _assembly instead.
            return _sessionFactories.GetOrAdd(_assembly, assembly => GetFluentConfiguration().BuildSessionFactory());
        }

        static private FluentConfiguration GetFluentConfiguration()
        {
            var cfg = GetConfiguration();

            FluentConfiguration fluentConfiguration = Fluently
                .Configure(cfg)
                .Mappings(map => map.FluentMappings.AddFromAssembly(_assembly));

            return fluentConfiguration;
        }

        static private Configuration GetConfiguration()
        {
            var cfg = new Configuration();
            cfg.DataBaseIntegration(dbi =>
            {
                dbi.ConnectionProvider<NHibernate.Connection.DriverConnectionProvider>();
                dbi.Dialect<NHibernate.Dialect.MsSql2012Dialect>();
                dbi.ConnectionStringName = "ConexaoPadrao";
            });

            // Connections are released after each transaction and flushing waits for commit, so
            // changes reach the database only when EntityRepository commits.
            cfg.SetProperty("connection.release_mode", "after_transaction");
            cfg.Properties["default_flush_mode"] = "Commit";

            cfg.SetProperty("command_timeout", _connectionTimeout);

            cfg.SetProperty("show_sql", "false");
            cfg.SetProperty("format_sql", "false");

            // These settings override the false values set above, so SQL is logged and formatted.
            cfg.SetProperty("show_sql", "true");
            cfg.SetProperty("format_sql", "true");
            return cfg;
        }
    }
}
