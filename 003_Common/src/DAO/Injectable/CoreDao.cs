/*
 * Each DAO here is wrapped in a subclass whose only constructor takes an IConfiguration, so a
 * dependency injection container can build it. The constructor reads the DAO's settings by key and
 * hands them to the base constructor, and the subclass holds no state of its own. When a string
 * key is missing, GetValue yields null, and that null is passed on unchanged except where "/api"
 * is appended.
 */
using Common.DAO;
using Common.EQEnums;
using Microsoft.Extensions.Configuration;

namespace Common.DAO.Injectable
{
    /// <summary>
    /// Passes 'photos_connection' straight through, so with no such key the base constructor
    /// receives null.
    /// </summary>
    public class PhotosDI : Photos
    {
        public PhotosDI(IConfiguration configuration)
            : base(configuration.GetValue<string>("photos_connection"))
        {
        }
    }
    public class SerieManagerDI : SerieManager
    {
        public SerieManagerDI(IConfiguration configuration)
            : base(configuration.GetValue<string>("seriemanager_connection"))
        {
        }
    }
    /// <summary>
    /// Dependency Injection Class for StreamManager
    /// </summary>
    /// <remarks>Configuration 'sms_connection'</remarks>
    /// <remarks>Targets Common.Core or higher (DBObject definitions) due to deprecated member functions in the DAO for DBObject support</remarks>
    [System.Obsolete("Please use StreamManagerDI in commoncore")]
    public class StreamManagerDI : StreamManager
    {
        /// <summary>
        /// Constructor for DI
        /// </summary>
        /// <param name="configuration">configuration with 'sms_connection'</param>
        public StreamManagerDI(IConfiguration configuration)
          : base(configuration.GetValue<string>("sms_connection"))
        { }
    }
    public class PublicApiDI : PublicAPIWithoutSystemWeb
    {
        /// <summary>
        /// Unlike the other classes, this one passes five arguments: the connection, two flags and
        /// a timeout, then a trailing null. When their keys are absent, the flags fall back to
        /// false and false and the timeout to 30.
        /// </summary>
        public PublicApiDI(IConfiguration configuration)
            : base(
                    configuration.GetValue<string>("api_connection"),
                    configuration.GetValue<bool>("api_noproxy", false),
                    configuration.GetValue<bool>("api_gzip", false),
                    configuration.GetValue<int>("api_timeout", 30),
                    null
                  )
        {
        }
    }

    public class IntegrationServiceDI : IntegrationService
    {
        public IntegrationServiceDI(IConfiguration configuration)
            : base(configuration.GetValue<string>("integrationservice_connection"))
        {
        }
    }

    public class DBServerDI : DBServer
    {
        public DBServerDI(IConfiguration configuration)
            : base(configuration.GetValue<string>("dbserver_connection"))
        {
        }
    }

    public class ServicesDI : Services
    {
        public ServicesDI(IConfiguration configuration)
            : base(configuration.GetValue<string>("services_connection"))
        {
        }
    }

    public class FentaNoDI : FentaNo
    {
        public FentaNoDI(IConfiguration configuration)
           : base(configuration.GetValue<string>("fentano_connection"))
        {
        }
    }

    public class SessionManagerDI : SessionManager
    {
        /// <summary>
        /// The key here is 'SessionManager', and '/api' is appended to it, so a value X becomes
        /// X/api. If the key is missing, null concatenated with '/api' gives just '/api'.
        /// </summary>
        public SessionManagerDI(IConfiguration configuration)
           : base(configuration.GetValue<string>("SessionManager") + "/api")
        {
        }
    }

    /// <summary>
    /// Dependency Injection Class for LTS DAO
    /// </summary>
    /// <remarks>Configuration 'lts_connection'</remarks>
    public class LTSDI : LTS
    {
        /// <summary>
        /// Constructor for DI LTS DAO
        /// </summary>
        /// <param name="configuration">configuration with 'lts_connection'</param>
        public LTSDI(IConfiguration configuration)
            : base(configuration.GetValue<string>("lts_connection"))
        { }
    }

    public class ServiceManagerServerDI : ServiceManagerServer
    {
        public ServiceManagerServerDI(IConfiguration config) : base(config.GetValue<string>("servicemanagerserver_connection"))
        { }
    }

    public class SystemStatisticsDI : SystemStatistics
    {
        public SystemStatisticsDI(IConfiguration configuration)
            : base(configuration.GetValue<string>("systemstatistics_connection"))
        {
        }
    }

    public class ResultDatabaseWriterDI : ResultDatabaseWriter
    {
        /// <summary>
        /// This one reads a key ending in '_url' rather than '_connection'.
        /// </summary>
        public ResultDatabaseWriterDI(IConfiguration configuration) : base(configuration.GetValue<string>("resultdatabasewriter_url"))
        { }
    }
    public class CacheManagerDI : CacheManager
    {
        /// <summary>
        /// Builds the base URL the same way as SessionManagerDI, from key 'CacheManager' plus
        /// '/api'. The other two base arguments are fixed at 30 and CompressionType.NONE rather
        /// than read from configuration.
        /// </summary>
        public CacheManagerDI(IConfiguration configuration) : base(configuration.GetValue<string>("CacheManager") + "/api", 30, CompressionType.NONE)
        {
        }
    }

    /// <summary>
    /// Dependency Injection Class for LiveHubDispatcher
    /// </summary>
    /// <remarks>Configuration 'livehubdispatcher_connection'</remarks>
    public class LiveHubDispatcherDI : LiveHubDispatcher
    {
        /// <summary>
        /// The second base argument is fixed at 30, not read from configuration.
        /// </summary>
        public LiveHubDispatcherDI(IConfiguration configuration)
            : base(configuration.GetValue<string>("livehubdispatcher_connection"),30)
        {
        }
    }
}
