// Part of the WebView2 stand-in (see WebView2.cs): the type of WebView2.CreationProperties, which
// the designer sets to null. This stand-in creates its browser without settings, so it has none.
namespace Microsoft.Web.WebView2.WinForms
{
    /// <summary>
    /// Settings for creating a WebView2 control's browser.
    /// </summary>
    public class CoreWebView2CreationProperties
    {
    }
}
