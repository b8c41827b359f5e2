using System;
using System.Configuration;

namespace RenlaRio.UrlRedirect.Configuration2
{
	/// <summary>
	/// Defines a configuration colleciton for urls and is used when defining <u>UrlElement</u> objects.
	/// </summary>
	[ConfigurationCollection(typeof(UrlElement))]
	public class UrlsCollection : ConfigurationElementCollection
	{
		/// <summary>
		/// Indexer to retrieve a <u>UrlElement</u> based on the index position.
		/// </summary>
		public UrlElement this[int index] {
			get {
				return BaseGet(index) as UrlElement;
			}
			set {
				// An element already at this index is removed first, so the new one takes its
				// place instead of shifting the rest.
				if(BaseGet(index) != null) {
					BaseRemoveAt(index);
				}
				base.BaseAdd(index, value);
			}
		}

		protected override ConfigurationElement CreateNewElement(){
			return new UrlElement();
		}
		
		protected override Object GetElementKey(ConfigurationElement element) {
			// inUrl identifies each entry, so two entries with the same inUrl make the section
			// fail to load.
			return ((UrlElement)element).InUrl;
		}
	}
}
