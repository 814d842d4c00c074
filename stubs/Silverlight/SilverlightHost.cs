// Stand-in for the Silverlight browser plug-in: starts an Application, runs its dispatcher, lays
// out the root visual and prints the page as text instead of drawing it.
using System;
using System.IO;

namespace System.Windows
{
    public static class SilverlightHost
    {
        /// <summary>
        /// Makes the entry application, raises Startup, runs the queued work, lays out and prints
        /// RootVisual, then raises Exit. Returns 0, or 1 when an error stayed unhandled.
        /// </summary>
        public static int Run(Func<Application> createApplication, TextWriter output)
        {
            Application app = createApplication();
            if (!Guard(app, app.RaiseStartup) || !RunQueued(app)) return 1;
            if (app.RootVisual != null)
            {
                if (!Guard(app, app.RootVisual.Layout) || !RunQueued(app)) return 1;
                app.RootVisual.Render(output, "");
            }
            app.RaiseExit();
            return 0;
        }

        private static bool RunQueued(Application app)
        {
            Action work;
            while ((work = Deployment.Current.Dispatcher.Next()) != null)
            {
                if (!Guard(app, work)) return false;
            }
            return true;
        }

        /// <summary>Runs app code; an escaping error goes to UnhandledException, false if it stays unhandled.</summary>
        private static bool Guard(Application app, Action work)
        {
            try
            {
                work();
                return true;
            }
            catch (Exception ex)
            {
                if (app.RaiseUnhandledException(ex)) return true;
                Console.Error.WriteLine("Unhandled error: " + ex);
                return false;
            }
        }
    }
}
