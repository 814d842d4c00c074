// Stand-in for Silverlight's System.Windows.Browser: the page's window. A script handed to Eval
// is written to standard error, as a browser reports a script error.
using System;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        public object Eval(string code)
        {
            Console.Error.WriteLine("script: " + code);
            return null;
        }
    }
}
