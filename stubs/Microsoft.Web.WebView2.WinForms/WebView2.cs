// Stand-in for Microsoft.Web.WebView2.WinForms. The real control hosts the Edge browser runtime,
// which these machines lack (EnsureCoreWebView2Async fails with DllNotFoundException). This
// control renders no page: it shows its background colour, completes EnsureCoreWebView2Async with
// a CoreWebView2 that records the navigations (see Microsoft.Web.WebView2.Core), records the
// scripts the program runs in the page, and raises WebMessageReceived for a string message handed
// to ReceiveWebMessage, so the messages a page would post can be played to the program's handlers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    /// <summary>
    /// A control that shows a web page.
    /// </summary>
    public class WebView2 : Control, ISupportInitialize
    {
        #region Fields

        private readonly List<string> executedScripts = new List<string>();
        private CoreWebView2 coreWebView2;
        private CoreWebView2CreationProperties creationProperties;
        private Color defaultBackgroundColor = Color.White;
        private double zoomFactor = 1.0;
        private bool allowExternalDrop = true;

        #endregion

        #region Constructor

        /// <summary>
        /// A control with no browser yet: call EnsureCoreWebView2Async.
        /// </summary>
        public WebView2()
        {
            this.BackColor = this.defaultBackgroundColor;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a navigation ends.
        /// </summary>
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        /// <summary>
        /// Raised when the page posts a message to the program.
        /// </summary>
        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs> WebMessageReceived;

        /// <summary>
        /// Raised once, when CoreWebView2 has been created.
        /// </summary>
        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        #endregion

        #region Properties

        /// <summary>
        /// Whether files dropped on the control may be opened as pages.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowExternalDrop
        {
            get { return this.allowExternalDrop; }
            set { this.allowExternalDrop = value; }
        }

        /// <summary>
        /// Settings for creating the browser; null for the defaults.
        /// </summary>
        [DefaultValue(null)]
        public CoreWebView2CreationProperties CreationProperties
        {
            get { return this.creationProperties; }
            set { this.creationProperties = value; }
        }

        /// <summary>
        /// The colour shown where no page is drawn.
        /// </summary>
        public Color DefaultBackgroundColor
        {
            get { return this.defaultBackgroundColor; }
            set
            {
                this.defaultBackgroundColor = value;
                this.BackColor = value;
            }
        }

        /// <summary>
        /// The page's zoom, 1 for 100%.
        /// </summary>
        [DefaultValue(1.0)]
        public double ZoomFactor
        {
            get { return this.zoomFactor; }
            set { this.zoomFactor = value; }
        }

        /// <summary>
        /// The browser; null until EnsureCoreWebView2Async has completed.
        /// </summary>
        [Browsable(false)]
        public CoreWebView2 CoreWebView2
        {
            get { return this.coreWebView2; }
        }

        /// <summary>
        /// The URL of the current page; null before the browser exists.
        /// </summary>
        [Browsable(false)]
        public Uri Source
        {
            get { return this.coreWebView2 == null ? null : new Uri(this.coreWebView2.Source); }
        }

        /// <summary>
        /// Stand-in only: every script passed to ExecuteScriptAsync, in the order they were run.
        /// </summary>
        [Browsable(false)]
        public ReadOnlyCollection<string> ExecutedScripts
        {
            get { return this.executedScripts.AsReadOnly(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates CoreWebView2 if it does not exist yet, raising CoreWebView2InitializationCompleted
        /// once it is there.
        /// </summary>
        public Task EnsureCoreWebView2Async()
        {
            if (this.coreWebView2 == null)
            {
                this.coreWebView2 = new CoreWebView2(this.OnNavigationCompleted);
                EventHandler<CoreWebView2InitializationCompletedEventArgs> handler = this.CoreWebView2InitializationCompleted;
                if (handler != null)
                    handler(this, new CoreWebView2InitializationCompletedEventArgs(null));
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// Runs a script in the page and gives its result as JSON. No page runs here: the script is
        /// recorded in ExecutedScripts and the result is "null", what a page answers for a
        /// function that returns nothing.
        /// </summary>
        public Task<string> ExecuteScriptAsync(string script)
        {
            this.VerifyInitialized();
            this.executedScripts.Add(script);
            return Task.FromResult("null");
        }

        /// <summary>
        /// Stand-in only: plays a string message posted by the page (JavaScript
        /// window.chrome.webview.postMessage) by raising WebMessageReceived.
        /// </summary>
        public void ReceiveWebMessage(string message)
        {
            this.VerifyInitialized();
            EventHandler<CoreWebView2WebMessageReceivedEventArgs> handler = this.WebMessageReceived;
            if (handler != null)
                handler(this, new CoreWebView2WebMessageReceivedEventArgs(message));
        }

        /// <summary>
        /// Starts the designer's initialization; nothing waits for it here.
        /// </summary>
        public void BeginInit()
        {
        }

        /// <summary>
        /// Ends the designer's initialization; nothing waits for it here.
        /// </summary>
        public void EndInit()
        {
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Raises NavigationCompleted for the CoreWebView2.
        /// </summary>
        private void OnNavigationCompleted(CoreWebView2NavigationCompletedEventArgs e)
        {
            EventHandler<CoreWebView2NavigationCompletedEventArgs> handler = this.NavigationCompleted;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Throws as the real control does when there is no CoreWebView2 yet.
        /// </summary>
        private void VerifyInitialized()
        {
            if (this.coreWebView2 == null)
                throw new InvalidOperationException("The instance of CoreWebView2 is uninitialized and unable to complete this operation. See EnsureCoreWebView2Async.");
        }

        #endregion
    }
}
