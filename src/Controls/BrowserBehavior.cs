/*
 * Lets XAML bind a string to a WebBrowser through two attached properties, one carrying an address
 * and one carrying markup. Each change callback pushes the new value into the browser and ignores
 * any other kind of element.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Updater.Controls
{
    /// <summary>
    /// Note that some of these are dependency properties and not attached properties (Source, Html)
    /// but WPF's dependency properties merely extend its attached properties implementation.
    /// </summary>
    public static class BrowserBehavior
    {
        /// <summary>
        /// The default is null, so the change callback first fires only when a binding or setter
        /// supplies a value.
        /// </summary>
        public static readonly DependencyProperty BindableSourceProperty =
            DependencyProperty.RegisterAttached("BindableSource", typeof(string),
            typeof(BrowserBehavior), new UIPropertyMetadata(null, BindableSourcePropertyChanged));
        
        /// <summary>
        /// Injection point for WebBrowser control MVVM binding framework hook
        /// </summary>
        public static string GetBindableSource(DependencyObject obj)
        {
            return (string)obj.GetValue(BindableSourceProperty);
        }

        /// <summary>
        /// Injection point for WebBrowser control MVVM binding framework hook
        /// </summary>
        public static void SetBindableSource(DependencyObject obj, string value)
        {
            obj.SetValue(BindableSourceProperty, value);
        }

        /// <summary>
        /// Runs on every change of BindableSource. The value must be an absolute URI string, since
        /// the Uri constructor throws on a relative one, and null clears Source.
        /// </summary>
        public static void BindableSourcePropertyChanged(DependencyObject o,
            DependencyPropertyChangedEventArgs e)
        {
            var browser = o as WebBrowser;
            if (browser == null)
            {
                return;
            }

            var uri = e.NewValue as string;
            browser.Source = uri != null ? new Uri(uri) : null;
        }
        
        /// <summary>
        /// Registered with no default value, so it starts as null and the first non-empty
        /// assignment triggers navigation.
        /// </summary>
        public static readonly DependencyProperty HtmlProperty =
            DependencyProperty.RegisterAttached("Html",
                typeof(string),
                typeof(BrowserBehavior),
                new FrameworkPropertyMetadata(OnHtmlChanged));

        [System.Windows.AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static string GetHtml(WebBrowser browser)
        {
            return (string)browser.GetValue(HtmlProperty);
        }

        public static void SetHtml(WebBrowser browser, string value)
        {
            browser.SetValue(HtmlProperty, value);
        }

        private static void OnHtmlChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            var webBrowser = dependencyObject as WebBrowser;
            if (webBrowser != null)
            {
                var html = e.NewValue as string;
                // Null and empty are treated alike: both clear Source instead of rendering an
                // empty string, and any other text is rendered directly without an address.
                if (string.IsNullOrEmpty(html))
                {
                    webBrowser.Source = null;
                }
                else
                {
                    webBrowser.NavigateToString(html);
                }
            }
        }
    }
}
