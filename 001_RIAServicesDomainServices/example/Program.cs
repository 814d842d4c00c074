/*
 * Runs a fixed session against the movie domain service. One context adds a category and two
 * movies, and a second context reads everything back and follows the associations. The second
 * context also tries a refused Director value and a movie whose submit reports errors, then edits
 * one movie and deletes the other. A third context reloads at the end to show what the server
 * kept. Every load and submit passes through Wait, so each step starts only after the previous one
 * has completed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ServiceModel.DomainServices.Client;
using System.Threading;

namespace RIAServices.DomainServices
{
    /// <summary>
    /// The generated client's example: against the running server it adds a category and movies,
    /// loads them, follows the associations, shows refused values, then edits and deletes a movie.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Blocks until Completed fires and prints any error instead of throwing, so one failed
        /// step doesn't stop the run. This works only while completion isn't posted back to the
        /// blocked thread, which would leave Wait hanging.
        /// </summary>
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
            // Stamped into every name and title so this run's rows stand apart from earlier runs
            // on the same database; two runs started in the same second would share it.
            string run = DateTime.Now.ToString("yyyyMMdd-HHmmss");
            var context = new MovieDomainContext();

            var category = new Category { Description = "Science fiction " + run };
            context.Categories.Add(category);
            Wait(context.SubmitChanges());
            Console.WriteLine("Added category " + category.CategoryID + ": " + category.Description);

            var bladeRunner = new Movie { Title = "Blade Runner " + run, Director = "Ridley Scott", DatePublished = new DateTime(1982, 6, 25) };
            var arrival = new Movie { Title = "Arrival " + run, Director = "Denis Villeneuve", DatePublished = new DateTime(2016, 11, 11), TrailerLocation = "http://example.org/arrival" };
            category.Movies.Add(bladeRunner);
            category.Movies.Add(arrival);
            Wait(context.SubmitChanges());
            Console.WriteLine("Added movies " + bladeRunner.MovieID + " and " + arrival.MovieID);

            // A new context tracks none of the entities added above, so what it shows comes from
            // the server. Both sets are loaded because movie.Category and each.Movies resolve only
            // among entities in this context, and a movie whose category wasn't loaded would make
            // the Description lookup throw.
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

            Movie loaded = loadContext.Movies.First(m => m.MovieID == bladeRunner.MovieID);
            try
            {
                loaded.Director = "Al";
            }
            catch (ValidationException ex)
            {
                Console.WriteLine("Director \"Al\" refused: " + ex.Message + " The director is still " + loaded.Director + ", state " + loaded.EntityState + ".");
            }

            var recent = new Movie { Title = "Recent " + run, Director = "Someone Else", DatePublished = new DateTime(2012, 1, 1), CategoryID = category.CategoryID };
            loadContext.Movies.Add(recent);
            Wait(loadContext.SubmitChanges());
            foreach (ValidationResult error in recent.ValidationErrors)
            {
                Console.WriteLine("Recent movie without a trailer: " + error.ErrorMessage);
            }
            // Removed again because SubmitChanges sends every new and changed entity the context
            // tracks, so leaving it in would drag it into the edit's submit.
            loadContext.Movies.Remove(recent);

            loaded.Director = "Ridley Scott (director's cut)";
            Wait(loadContext.SubmitChanges());
            Movie deleted = loadContext.Movies.First(m => m.MovieID == arrival.MovieID);
            loadContext.Movies.Remove(deleted);
            Wait(loadContext.SubmitChanges());

            var check = new MovieDomainContext();
            Wait(check.Load(check.GetMoviesQuery()));
            Console.WriteLine("After the edit and the delete:");
            foreach (Movie movie in check.Movies.Where(m => m.CategoryID == category.CategoryID))
            {
                Console.WriteLine("  movie " + movie.MovieID + " " + movie.Title + ", director " + movie.Director);
            }
            Console.WriteLine("Movie " + arrival.MovieID + " deleted: " + !check.Movies.Any(m => m.MovieID == arrival.MovieID));
            return 0;
        }
    }
}
