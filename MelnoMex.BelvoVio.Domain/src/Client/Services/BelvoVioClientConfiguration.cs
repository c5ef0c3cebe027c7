/*
 * Exposes the client's settings as typed properties. Each getter asks the base Get for a key with
 * a hard-coded fallback and converts the result with AsInt, AsBool or AsTimeSpan. A few setters
 * write back through the provider given to the base, and most setters discard the value. Two
 * properties are plain auto-properties that never touch the provider. The injected security mode
 * only decides the scheme of the default authentication URL.
 */
using System;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Interfaces.Client.Extensions;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    /// <summary>
    /// RvAppModule registers this class as one single instance under all its interfaces, so the
    /// email, authentication and error-reporter consumers all read the same object.
    /// </summary>
    public class BelvoVioClientConfiguration : ConfigurationWithDefaults, IBelvoVioConfiguration, IEmailClientConfiguration, IAuthenticationServiceConfiguration, IErrorReporterConfiguration
    {
        readonly ISecurityMode _securityMode;

        /// <summary>
        /// Supplies a null provider and an ActiveSecurityMode. In the container the two-argument
        /// constructor is used instead, because Autofac picks the constructor with the most
        /// resolvable parameters.
        /// </summary>
        public BelvoVioClientConfiguration() : this(null, new MelnoMex.Common.Client.Configuration.ActiveSecurityMode())
        {
        }

        public BelvoVioClientConfiguration(IConfigurationProvider provider, ISecurityMode securityMode)
            :base(provider)
        {
            _securityMode = securityMode;
            
        }

        public string BelvoVioAuthenticationServiceBaseUrl {
            get
            {
                // When IsSecure is true, "s" goes into the placeholder and the scheme becomes
                // https; when it is false, the placeholder stays empty and the scheme is http.
                // Host and port stay the same either way.
                return Get("BelvoVioAuthenticationServiceBaseUrl", "http{0}://auth.vendor.example:11011".FormatWith(_securityMode.IsSecure ? "s" : ""));
            }
            set
            {
                _provider.Set("BelvoVioAuthenticationServiceBaseUrl", value);
            }
        }
        public int SyncBatchSize { get { return Get("SyncBatchSize", 1).AsInt(); } }
        public string LocalBelvoVioConnectionString 
        { 
            get
            {
                // The fallback targets the local default SQL Server instance with Windows
                // authentication and catalog BelvoVio; in SqlClient, Connect Timeout=0 means
                // waiting without a limit.
                return Get("LocalBelvoVioConnectionString", @"Data Source=.;Integrated Security=SSPI;MultipleActiveResultSets=True;Initial Catalog=BelvoVio;Connect Timeout=0");
			}
            set
            {
                _provider.Set("LocalBelvoVioConnectionString", value);
            }
        }
        
		public bool UseLowMemory { 
			get{
				return Get("UseLowMemory", false).AsBool();
			}
			// As in most properties here, the setter is empty, so assigning has no effect and
			// reads still come only from Get.
			set {
            }
		}
			
        public int CommandTimeout { 
			get
            {
				return Get("CommandTimeout", 700).AsInt();
			}
            set
            {
            }
        }

        public int RetryCount { 
			get
            {
				return Get("RetryCount", 5).AsInt();
			}
            set
            {
            }
        }

        public int ConfigurationPollIntervalInS 
        {
			get {
				// The fallback is a double, 300 (five minutes in seconds), which AsInt turns into
				// 300.
				return Get("ConfigurationPollIntervalInS", TimeSpan.FromMinutes(5).TotalSeconds).AsInt();
			}
			set {
            }
        }

        public string TenantAdministratorEmail 
        {
			get {
                return Get("TenantAdministratorEmail", "support@vendor.example");
			}
            set
            {
                // One of the few setters that write anything: it stores the value in the base
                // provider under the same key the getter reads.
                _provider.Set("TenantAdministratorEmail", value);
            }
		}

        public string BelvoVioEmailAddress
        {
            get
            {
                return Get("BelvoVioEmailAddress", "support@vendor.example");
            }
            set
            {
            }
        }


        public int FileCopyBufferSize { 
			get {
				return Get("FileCopyBufferSize", 65536).AsInt();
			}
			set {
            }
        }

        public string BelvoVioDocumentSourceFolder { 
			get {
				return Get("BelvoVioDocumentSourceFolder", "notset");
			}
            set
            {
                _provider.Set("BelvoVioDocumentSourceFolder", value);
			}
        }

        /// <summary>
        /// An auto-property with no key: it starts null and is never read from or written to the
        /// provider.
        /// </summary>
        public string BelvoVioDocumentSyncFolder { get; set; }

        public int FileCopyMaxThreads { 
			get {
				return Get("FileCopyMaxThreads", 8).AsInt();
			}
			set {
            }
        }

        public bool FileCopyShouldValidate { 
			get {
				return Get("FileCopyShouldValidate", false).AsBool();
			}
			set {
            }
        }

        public bool EnableMetrics 
        {
			get {
				return Get("EnableMetrics", false).AsBool();
			}
			set {
            }
        }

        public bool EnableErrorEmail
        {
            get
            {
                return Get("EnableErrorEmail", false).AsBool();
            }
            set
            {
            }
        }

        public int ErrorReportHistoryLength 
        {
			get {
				return Get("ErrorReportHistoryLength", 50).AsInt();
			}
			set {
            }
        }

        /// <summary>
        /// Also an auto-property, so it stays 0 unless code sets it on this instance.
        /// </summary>
        public int MaxErrorsPerSecondBeforeFlood { get; set; }

        public bool EnableSupportHeartbeat {
            get
            {
                return Get("EnableSupportHeartbeat", true).AsBool();
            }
            set
            {
            }
        }

        public TimeSpan SupportServicesHeartbeat {
            get
            {
                // The fallback is a TimeSpan of five minutes, converted back through AsTimeSpan;
                // InstallTimeout uses the same default.
                return Get("SupportServicesHeartbeat", TimeSpan.FromMinutes(5)).AsTimeSpan();
            }
            set
            {
			}
		}

        public TimeSpan InstallTimeout {
            get
            {
                return Get("InstallTimeout", TimeSpan.FromMinutes(5)).AsTimeSpan();
            }
            set
            {
			}
		}

        /// <summary>
        /// Amount of time to wait for an operation to complete before treating it as faulted.
        /// </summary>
        public int SystemStatusSelfRecoveryTimeoutInMinutes { 
			get
            {
                return Get("SystemStatusSelfRecoveryTimeoutInMinutes", 60).AsInt();
			}
			set
            {
            }
		}

        public bool EnableReliabilitySystem { 
			get {
				return Get("EnableReliabilitySystem", true).AsBool();
			}
			set {
            }
        }

        /// <summary>
        /// If true, then this instance of BelvoVio will transmit internal state to the BelvoVio Support Services
        /// </summary>
        public bool EnableSupportPublishing {
            get
            {
                return Get("EnableSupportPublishing", false).AsBool();
            }
            set { }
        }

        public int OperationTimeoutInMinutes
        {
            get
            {
                return Get("OperationTimeoutInMinutes", 10).AsInt();
            }
            set { }
        }

        /// <summary>
        /// Email configuration
        /// </summary>
        public string EmailUsername
        {
            get
            {
                return Get("EmailUsername", "<EMAIL_USERNAME>");
            }
            set { }
        }

        public string EmailHost
        {
            get
            {
                return Get("EmailHost", "in.mailjet.com");
            }
            set { }
        }

        public string EmailPassword
        {
            get
            {
                return Get("EmailPassword", "<EMAIL_PASSWORD>");
            }
            set { }
        }

        public int EmailPort
        {
            get
            {
                return Get("EmailPort", 587).AsInt();
            }
            set { }
        }

        public string SupportServicesConnectionString
        {
            get
            {
                // The fallback is the LocalBelvoVioConnectionString getter, so with no stored key
                // here both settings resolve to the same connection string.
                return Get("SupportServicesConnectionString", LocalBelvoVioConnectionString);
            }
            set { }
        }

        public string IntegrationSystem
        {
            // The cast gives the null fallback a string type, which a bare null literal lacks.
            get { return Get("IntegrationSystem", (string) null); }
            set { _provider.Set("IntegrationSystem", value); }
        }

        /// <summary>
        /// This is the location where BelvoVio will place files that it temporarily requires whilst syncing. 
        /// </summary>
        public string TemporaryDirectory { get { return Get("TemporaryDirectory", (string)null); } set { Set("TemporaryDirectory", value); } }

        public string ProcessPriority
        {
            get
            {
                return Get("ProcessPriority", "low");
            }
        }

        public float ProcessCPUAffinity
        {
            get
            {
                // Get with an int fallback returns text here, and float.Parse reads it with the
                // current culture. For example, the default 1 parses to 1.0, while a non-numeric
                // stored value throws FormatException.
                return float.Parse(Get("ProcessCPUAffinity", 1));
            }
        }
    }
}
