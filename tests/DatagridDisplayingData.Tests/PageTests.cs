using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DatagridDisplayingData;
using Xunit;

namespace DatagridDisplayingData.Tests
{
    public class PageTests
    {
        [Fact]
        public void StartShowsTheBooksWithThrillersRedAndTall()
        {
            var output = new StringWriter();
            Assert.Equal(0, SilverlightHost.Run(() => new App(), output));
            string page = output.ToString();
            Assert.Contains("TextBlock TitleTextBlock: Books", page);
            Assert.Contains("TextBlock ActionsTextBlock: Actions", page);
            Assert.Contains("Button ChangeButton: Change", page);
            var rows = page.Split('\n').Where(l => l.TrimStart().StartsWith("row: ")).ToList();
            // There are 16 rows in all: the five titles below must be red and 40 tall, and the
            // other 11 must have the default background and Auto height.
            Assert.Equal(16, rows.Count);
            foreach (string title in new[] { "BBB", "DDD", "JJJ", "KKK", "OOO" })
            {
                Assert.Contains("[background Red, height 40]", rows.Single(r => r.Contains("Book " + title)));
            }
            Assert.Equal(11, rows.Count(r => r.Contains("[background default, height Auto]")));
        }

        [Fact]
        public void LoadingRowResetsARecycledThrillerRow()
        {
            var page = new MainPage();
            var row = new DataGridRow { DataContext = new Book { Category = Category.Fiction } };
            row.Background = new SolidColorBrush(Colors.Red);
            row.Height = 40;
            // The handler is found by name as a non-public instance method, so renaming it or
            // making it static breaks this test.
            typeof(MainPage).GetMethod("BookDataGrid_LoadingRow", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(page, new object[] { page.FindName("BookDataGrid"), new DataGridRowEventArgs(row) });
            Assert.Null(row.Background);
            Assert.True(double.IsNaN(row.Height));
        }

        [Fact]
        public void AnErrorEscapingDispatchedWorkIsHandledAndReportedToThePage()
        {
            var errors = new StringWriter();
            TextWriter before = Console.Error;
            Console.SetError(errors);
            try
            {
                int code = SilverlightHost.Run(() =>
                {
                    var app = new App();
                    Deployment.Current.Dispatcher.BeginInvoke(() => { throw new InvalidOperationException("boom \"quoted\""); });
                    return app;
                }, new StringWriter());
                // Exit code 0 means the App's UnhandledException handling marked the error
                // handled; otherwise Guard makes Run return 1.
                Assert.Equal(0, code);
            }
            finally
            {
                Console.SetError(before);
            }
            // The script reaches standard error through HtmlWindow.Eval, with the message's double
            // quotes turned into single ones.
            Assert.Contains("throw new Error(\"Unhandled Error in Silverlight Application boom 'quoted'", errors.ToString());
        }
    }
}
