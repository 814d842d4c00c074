using System;
using System.Windows;

namespace DatagridDisplayingData
{
    /// <summary>The page's start: hands App to the Silverlight stand-in's host, which prints the page.</summary>
    public static class Program
    {
        public static int Main()
        {
            return SilverlightHost.Run(() => new App(), Console.Out);
        }
    }
}
