// Stand-in for Microsoft.Web.WebView2.Core. The real assembly hosts the Edge browser runtime,
// which these machines lack (EnsureCoreWebView2Async fails with DllNotFoundException). This
// stand-in renders nothing: CoreWebView2 records what the program asks of the page (the URL it
// navigates to, the folders it maps to virtual host names) and reports each navigation as
// completed to the WebView2 control that owns it, so the program's handlers run as with a page.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Microsoft.Web.WebView2.WinForms")]

namespace Microsoft.Web.WebView2.Core
{
    /// <summary>
    /// The browser behind a WebView2 control.
    /// </summary>
    public class CoreWebView2
    {
        #region Fields

        private readonly Action<CoreWebView2NavigationCompletedEventArgs> navigationCompleted;
        private readonly Dictionary<string, string> virtualHostMappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private string source = "about:blank";

        #endregion

        #region Constructor

        /// <summary>
        /// Made by the WebView2 control; navigationCompleted raises the control's
        /// NavigationCompleted event.
        /// </summary>
        internal CoreWebView2(Action<CoreWebView2NavigationCompletedEventArgs> navigationCompleted)
        {
            this.navigationCompleted = navigationCompleted;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The URL of the current page: the last one passed to Navigate ("about:blank" before).
        /// </summary>
        public string Source
        {
            get { return this.source; }
        }

        /// <summary>
        /// Stand-in only: the virtual host names mapped by SetVirtualHostNameToFolderMapping, each
        /// with its folder.
        /// </summary>
        public ReadOnlyDictionary<string, string> VirtualHostMappings
        {
            get { return new ReadOnlyDictionary<string, string>(this.virtualHostMappings); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Navigates to an absolute URL: records it as Source and raises the control's
        /// NavigationCompleted (successful for an absolute URI).
        /// </summary>
        public void Navigate(string uri)
        {
            Uri parsed;
            if (!Uri.TryCreate(uri, UriKind.Absolute, out parsed))
                throw new ArgumentException("The URI is not absolute.", "uri");
            this.source = uri;
            if (this.navigationCompleted != null)
                this.navigationCompleted(new CoreWebView2NavigationCompletedEventArgs(true));
        }

        /// <summary>
        /// Maps a virtual host name to a local folder (pages then load the folder's files as
        /// https://hostName/...); a host mapped again takes the new folder.
        /// </summary>
        public void SetVirtualHostNameToFolderMapping(string hostName, string folderPath, CoreWebView2HostResourceAccessKind accessKind)
        {
            if (hostName == null)
                throw new ArgumentNullException("hostName");
            if (folderPath == null)
                throw new ArgumentNullException("folderPath");
            this.virtualHostMappings[hostName] = folderPath;
        }

        #endregion
    }
}
