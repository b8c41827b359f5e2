using System.Configuration;

namespace RenlaRio.UrlRedirect.Configuration2
{
	/// <summary>
	/// Configuration section for the url redirect module.
	/// </summary>
	public class Configuration : ConfigurationSection
	{
		/// <summary>
		/// is Enabled attributes
		/// </summary>
		[ConfigurationProperty("enabled", DefaultValue=true, IsRequired=false)]
		public bool Enabled{
			// An absent enabled attribute returns the default, so the module is on unless the
			// section turns it off.
			get{
				return (bool)base["enabled"];
			}
		}

		/// <summary>
		/// should tracing (diagnostics) be enabled
		/// </summary>
		[ConfigurationProperty("trace", DefaultValue=false, IsRequired=false)]
		public bool Trace{
			get{
				return (bool)base["trace"];
			}
		}

		/// <summary>
		/// The urls element has no default. An absent element still yields an empty collection
		/// rather than null.
		/// </summary>
		[ConfigurationProperty("urls")]
		public UrlsCollection Urls{
			get{
				return (UrlsCollection)base["urls"];
			}
		}
	}
}
