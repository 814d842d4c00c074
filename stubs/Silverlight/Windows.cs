// Stand-in for Silverlight's System.Windows: the application model, the dispatcher and the
// element base classes that the page uses. Written from its callers; it draws nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace System.Windows
{
    /// <summary>
    /// Application events fire only when the host calls the internal Raise methods, Dispatcher work
    /// waits in a queue until the host drains it, and each UIElement prints its type, name and
    /// Describe text, then its children indented by two spaces.
    /// </summary>
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class StartupEventArgs : EventArgs
    {
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public class Application
    {
        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual { get; set; }

        /// <summary>Reads the XAML that the component URI names and applies it to the component.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        internal void RaiseStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void RaiseExit()
        {
            Exit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Gives the app's handler the error; true when the handler marked it handled.</summary>
        internal bool RaiseUnhandledException(Exception ex)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(ex, false);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class Deployment
    {
        private static readonly Deployment current = new Deployment();

        public static Deployment Current
        {
            get { return current; }
        }

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    /// <summary>Queues work; the host runs it after the call that queued it returns.</summary>
    public class Dispatcher
    {
        private readonly Queue<Action> queue = new Queue<Action>();

        public void BeginInvoke(Action a)
        {
            lock (queue) queue.Enqueue(a);
        }

        internal Action Next()
        {
            lock (queue) return queue.Count > 0 ? queue.Dequeue() : null;
        }
    }

    public class UIElement
    {
        internal readonly Dictionary<string, object> Attached = new Dictionary<string, object>();

        /// <summary>Lets the element prepare what it shows (the host calls it before printing).</summary>
        internal virtual void Layout()
        {
            foreach (var child in LogicalChildren()) child.Layout();
        }

        internal virtual IEnumerable<UIElement> LogicalChildren()
        {
            yield break;
        }

        internal virtual string Describe()
        {
            return "";
        }

        internal void Render(TextWriter w, string indent)
        {
            var fe = this as FrameworkElement;
            string name = fe != null && !string.IsNullOrEmpty(fe.Name) ? " " + fe.Name : "";
            string text = Describe();
            w.WriteLine(indent + GetType().Name + name + (text.Length > 0 ? ": " + text : ""));
            foreach (var child in LogicalChildren()) child.Render(w, indent + "  ");
            RenderBody(w, indent + "  ");
        }

        internal virtual void RenderBody(TextWriter w, string indent)
        {
        }
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public string Name { get; set; }

        public object DataContext { get; set; }

        public double Height { get; set; } = double.NaN;

        public object FindName(string name)
        {
            object found;
            // Looks only in this element's own Names map, unlike Silverlight, whose FindName
            // searches the XAML namescope the element belongs to; an unknown name gives null.
            return Names.TryGetValue(name, out found) ? found : null;
        }
    }
}
