using System;
using System.Configuration;
using System.Diagnostics;
using System.Security.Permissions;
using System.Web;

namespace RenlaRio.UrlRedirect
{
	public class HttpModule : IHttpModule
	{
		#region Class Constants

		/// <summary>
		/// This must match the group and section names registered in web.config.
		/// </summary>
		private const string m_strConfigSectiongroupSection = "renlaRio/urlRedirect";
		private const string m_strEventLogSource = "Application";
		private const string m_strTraceFileName = "UrlRedirectTrace.txt";

		#endregion

		#region Class Variables

		private RenlaRio.UrlRedirect.Configuration2.Configuration m_Config = null;

		#endregion


		public HttpModule()
		{
		}

		public void Dispose()
		{
		}

		public void Init(HttpApplication Appl)
		{
			// get the configuration from the application's web.config file
			this.m_Config = GetConfig();

			//register the begin request event
			Appl.BeginRequest += new EventHandler(this.OnBeginRequest); 
		} // ==> End of Init()

		private void OnBeginRequest(object sender, EventArgs e)
		{
			// get web.config
			this.m_Config = GetConfig();

			// The settings are read again on each request, and GetConfig throws when the section
			// is missing, so every request fails without it.
			string strOutUrl = string.Empty;
			HttpApplication Appl = (HttpApplication)sender;

			// is the module is not enabled
			if ( !this.m_Config.Enabled ) {
				return;
			}

			// find the configured url that matches the requested path
			foreach (RenlaRio.UrlRedirect.Configuration2.UrlElement Url in this.m_Config.Urls) {
				if (string.Compare(Url.InUrl, Appl.Request.Path, true) == 0) {
					strOutUrl = Url.OutUrl;
					break;
				}
			}

			if(strOutUrl.Length > 0) {
				// write the redirect to the trace file
				if (this.m_Config.Trace == true) {
					System.IO.File.AppendAllText(this.GetTraceFilePath(), DateTime.Now + " " + Appl.Request.Path + " -> " + strOutUrl + Environment.NewLine);
				}
				Appl.Context.Response.Redirect(strOutUrl);
			}
		} //==> End of OnBeginRequest( EventHandler and Event)

		/// <summary>
		/// Get the configuration object from the application's web.config file
		/// </summary>
		private RenlaRio.UrlRedirect.Configuration2.Configuration GetConfig()
		{
			// get the config section
			RenlaRio.UrlRedirect.Configuration2.Configuration config = (RenlaRio.UrlRedirect.Configuration2.Configuration)ConfigurationManager.GetSection(m_strConfigSectiongroupSection);

			// control failover if xml file does not exists
			if (config == null) {
				String strErrNotFound = "Can not locate renlaRio/urlRedirect web.config configuration section";

				// Event log errors are swallowed so that the missing-section exception below is
				// still raised.
				try{
					// write exception to event log
					EventLog 
						EventLogObj = new EventLog();
						EventLogObj.Source = m_strEventLogSource;
						EventLogObj.WriteEntry("Method=HttpCompression, " +  strErrNotFound, EventLogEntryType.Error);
				}
				catch{}
				finally{
					// throw exception to page
					Exception exc = new Exception(strErrNotFound);
					// This is thrown from finally, so it is raised whether or not the event log
					// write succeeded.
					throw exc;
				}
			} // ==> End of (config == null)

			// check if the module should emit trace logs
			if (config.Trace == true) 
			{
				// set file persmissions
				FileIOPermission f = new FileIOPermission(FileIOPermissionAccess.AllAccess, this.GetTraceFilePath());
				// ...  and demand it.  This will check the entire call stack
				try{
					// Demand checks every caller on the stack for full access to the trace file,
					// not just this assembly.
					f.Demand();
				} catch (System.Security.SecurityException se){
					try{
						EventLog 
							EventLogObj = new EventLog();
							EventLogObj.Source = m_strEventLogSource;
							EventLogObj.WriteEntry("Method=HttpModule, Exception Message" + se.Message, EventLogEntryType.Error);
					}
					catch{}
					finally{
						// The SecurityException is rethrown as a plain Exception that keeps only
						// its message.
						Exception exc = new Exception(se.Message);
						// pass any exceptions  to the page
						throw exc;
					}
				}
			} //==> End if if (config.trace == true) 

			return config;
		} // ==> End of GetConfig()

		/// <summary>
		/// Get the physical path of the trace file
		/// </summary>
		private string GetTraceFilePath(){
			HttpContext Context = HttpContext.Current;
			// PhysicalApplicationPath ends with a separator, so concatenation gives, for example,
			// C:\site\UrlRedirectTrace.txt.
			String strRequestFilePath =  Context.Request.PhysicalApplicationPath;
			return  strRequestFilePath + HttpModule.m_strTraceFileName;
		} // ==> End of GetTraceFilePath()

	} // ==> End of HttpModule Class
}
