/*
 * Runs a fixed session against the hand-written movie client: it saves a category, then two movies
 * attached through its Movies collection, reloads both sets in a second context and tries a
 * refused TrailerLocation. It then asks TitleAlreadyExists once through Wait and once with a
 * callback, and polls a new movie's ValidationErrors after its Title is set. Every operation is
 * awaited before the next step, so the steps run strictly in order.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ServiceModel.DomainServices.Client;
using System.Threading;

namespace RIAServices.DomainServices
{
    /// <summary>
    /// The hand-written client's example: against the running server it adds a category and
    /// movies, loads them, follows the associations, shows a refused value, asks
    /// TitleAlreadyExists both ways and shows TitleMustBeUnique's error arriving.
    /// </summary>
    public static class Program
    {
        private static T Wait<T>(T operation) where T : OperationBase
        {
            var done = new ManualResetEventSlim();
            operation.Completed += (sender, e) => done.Set();
            done.Wait();
            if (operation.HasError) Console.WriteLine("  operation error: " + operation.Error.Message);
            return operation;
        }

        public static int Main()
        {
            string run = DateTime.Now.ToString("yyyyMMdd-HHmmss");
            var context = new MovieDomainContext();

            var category = new Category { Description = "Westerns " + run };
            context.Categories.Add(category);
            // Once this completes, category.CategoryID holds the key the server answered with,
            // which the copy movie later takes as its CategoryID.
            Wait(context.SubmitChanges());
            var unforgiven = new Movie { Title = "Unforgiven " + run, Director = "Clint Eastwood", DatePublished = new DateTime(1992, 8, 7) };
            var trueGrit = new Movie { Title = "True Grit " + run, Director = "Joel Coen", DatePublished = new DateTime(2010, 12, 22), TrailerLocation = "http://example.org/truegrit" };
            category.Movies.Add(unforgiven);
            category.Movies.Add(trueGrit);
            Wait(context.SubmitChanges());
            Console.WriteLine("Added category " + category.CategoryID + " with movies " + unforgiven.MovieID + " and " + trueGrit.MovieID);

            var loadContext = new MovieDomainContext();
            Wait(loadContext.Load(loadContext.GetCategoriesQuery()));
            Wait(loadContext.Load(loadContext.GetMoviesQuery()));
            Console.WriteLine("Loaded " + loadContext.Categories.Count + " categories and " + loadContext.Movies.Count + " movies:");
            foreach (Movie movie in loadContext.Movies)
            {
                Console.WriteLine("  movie " + movie.MovieID + " " + movie.Title + ", category: " + movie.Category.Description);
            }
            foreach (Category each in loadContext.Categories)
            {
                Console.WriteLine("  category " + each.CategoryID + " " + each.Description + ": " + each.Movies.Count() + " movies");
            }

            Movie loaded = loadContext.Movies.First(m => m.MovieID == unforgiven.MovieID);
            try
            {
                // Unforgiven was saved without a trailer, so the catch can meet a null; the ??
                // prints it as "null" where plain concatenation would print nothing.
                loaded.TrailerLocation = "not a url";
            }
            catch (ValidationException ex)
            {
                Console.WriteLine("Trailer \"not a url\" refused: " + ex.Message + " The trailer is still " + (loaded.TrailerLocation ?? "null") + ".");
            }

            // The saved title is passed upper-cased, so the printed Value shows whether the
            // server's check ignores case.
            var exists = Wait(context.TitleAlreadyExists(unforgiven.Title.ToUpperInvariant(), -1));
            Console.WriteLine("TitleAlreadyExists(\"" + unforgiven.Title.ToUpperInvariant() + "\", -1): " + exists.Value);
            // With a callback nothing blocks: the callback receives the finished operation and the
            // userState given here, and answered keeps Main from moving on or returning before the
            // callback has printed.
            var answered = new ManualResetEventSlim();
            context.TitleAlreadyExists("No Such Movie " + run, -1, operation =>
            {
                Console.WriteLine("TitleAlreadyExists(\"No Such Movie " + run + "\", -1) with a callback: " + operation.Value + " (" + operation.UserState + ")");
                answered.Set();
            }, "callback state");
            answered.Wait();

            var copy = new Movie { Director = "Someone Else", DatePublished = new DateTime(1990, 1, 1), CategoryID = category.CategoryID };
            // Matches the saved True Grit title except in case.
            copy.Title = "true grit " + run;
            Console.WriteLine("Title set to \"" + copy.Title + "\"; errors right after the set: " + copy.ValidationErrors.Count);
            // Waits at most 100 rounds of 50 ms, about five seconds, leaving as soon as an error
            // appears; if none arrives in time, the loop below prints nothing.
            for (int i = 0; i < 100 && copy.ValidationErrors.Count == 0; i++) Thread.Sleep(50);
            foreach (ValidationResult error in copy.ValidationErrors)
            {
                Console.WriteLine("Error after the server answered: " + error.ErrorMessage + " (" + string.Join(", ", error.MemberNames) + ")");
            }

            loaded.Director = "Clint Eastwood (restored)";
            Wait(loadContext.SubmitChanges());
            Console.WriteLine("Edited movie " + loaded.MovieID + ": director " + loaded.Director + ", state " + loaded.EntityState);
            return 0;
        }
    }
}
