using System.Configuration;

namespace RenlaRio.UrlRedirect.Configuration2
{
	/// <summary>
	/// Define an custom <u>ConfigurationElement</u>, in this case the configuration has properties of InUrl and OutUrl.
	/// This class will be used from within the <u>UrlsCollection</u> configuration class to define how to process specific urls.
	/// </summary>
	public class UrlElement : ConfigurationElement
	{
		/// <summary>
		/// CreateNewElement builds each configured entry through this public parameterless
		/// constructor.
		/// </summary>
		public UrlElement(){}

		/// <summary>
		/// the incoming url to match
		/// </summary>
		[ConfigurationProperty("inUrl", IsKey = true, IsRequired = true)]
		public string InUrl{
			get{
				return (string)base["inUrl"];
			}
		}

		/// <summary>
		/// the url to redirect to
		/// </summary>
		[ConfigurationProperty("outUrl", IsKey = true, IsRequired = true)]
		public string OutUrl{
			// Both attributes are required on every entry. An entry missing either one makes the
			// section fail to load.
			get{
				return (string)base["outUrl"];
			}
		}
	}
}
