// Event arguments of the WebView2 stand-in (see CoreWebView2.cs).
using System;

namespace Microsoft.Web.WebView2.Core
{
    /// <summary>
    /// A message the page posted to the program.
    /// </summary>
    public class CoreWebView2WebMessageReceivedEventArgs : EventArgs
    {
        private readonly string message;

        /// <summary>
        /// A string message posted by the page (the stand-in is handed string messages only).
        /// </summary>
        internal CoreWebView2WebMessageReceivedEventArgs(string message)
        {
            this.message = message;
        }

        /// <summary>
        /// The message when the page posted a string (null would mean it posted JSON).
        /// </summary>
        public string TryGetWebMessageAsString()
        {
            return this.message;
        }
    }

    /// <summary>
    /// The end of a navigation.
    /// </summary>
    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        private readonly bool isSuccess;

        /// <summary>
        /// The end of a navigation, successful or not.
        /// </summary>
        internal CoreWebView2NavigationCompletedEventArgs(bool isSuccess)
        {
            this.isSuccess = isSuccess;
        }

        /// <summary>
        /// Whether the page loaded.
        /// </summary>
        public bool IsSuccess
        {
            get { return this.isSuccess; }
        }
    }

    /// <summary>
    /// The end of a WebView2 control's initialization.
    /// </summary>
    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
        private readonly Exception initializationException;

        /// <summary>
        /// Initialization ended, with initializationException when it failed (null on success).
        /// </summary>
        internal CoreWebView2InitializationCompletedEventArgs(Exception initializationException)
        {
            this.initializationException = initializationException;
        }

        /// <summary>
        /// Whether CoreWebView2 is ready.
        /// </summary>
        public bool IsSuccess
        {
            get { return this.initializationException == null; }
        }

        /// <summary>
        /// Why initialization failed; null on success.
        /// </summary>
        public Exception InitializationException
        {
            get { return this.initializationException; }
        }
    }

    /// <summary>
    /// What pages of other origins may do with a virtual host's files.
    /// </summary>
    public enum CoreWebView2HostResourceAccessKind
    {
        /// <summary>No access.</summary>
        Deny = 0,
        /// <summary>Full access.</summary>
        Allow = 1,
        /// <summary>Access except through CORS requests.</summary>
        DenyCors = 2,
    }
}
