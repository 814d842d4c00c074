/*
 * Tests drive a MovieDomainContext client against a Server that each test creates and disposes,
 * because xUnit builds a new instance of the class for every test. Seed stores one category and
 * then two movies through the shared context. Loaded builds a second context and reloads
 * everything, so assertions see what came back from the service and not the objects the test
 * built. The uniqueness check reports its errors some time after a title is set, so WaitForErrors
 * polls for them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ServiceModel.DomainServices.Client;
using System.Threading;
using RIAServices.DomainServices;
using Xunit;

namespace RIAServicesDomainServices.Client.Tests
{
    public class HandWrittenClientTests : IDisposable
    {
        /// <summary>
        /// A new server for every test instance, shut down in Dispose.
        /// </summary>
        private readonly Server server = new Server();
        /// <summary>
        /// Used by Seed and by the tests that submit new entities; Loaded never uses this context.
        /// </summary>
        private readonly MovieDomainContext context = new MovieDomainContext();

        public void Dispose()
        {
            server.Dispose();
        }

        private Category Seed()
        {
            var category = new Category { Description = "Drama" };
            context.Categories.Add(category);
            // The category is submitted before any movie is attached to it, and again with the two
            // movies, so each step is checked on its own.
            Assert.False(Server.Wait(context.SubmitChanges()).HasError);
            category.Movies.Add(new Movie { Title = "Alien", Director = "Ridley Scott", DatePublished = new DateTime(1979, 5, 25) });
            category.Movies.Add(new Movie { Title = "Heat", Director = "Michael Mann", DatePublished = new DateTime(1995, 12, 15) });
            Assert.False(Server.Wait(context.SubmitChanges()).HasError);
            return category;
        }

        /// <summary>
        /// A separate context, so its entities hold only what the load returned and share no cache
        /// with the seeding context.
        /// </summary>
        private static MovieDomainContext Loaded()
        {
            var loaded = new MovieDomainContext();
            Server.Wait(loaded.Load(loaded.GetCategoriesQuery()));
            Server.Wait(loaded.Load(loaded.GetMoviesQuery()));
            return loaded;
        }

        private static void WaitForErrors(Entity entity)
        {
            // Up to 200 tries of 25 ms, which is about 5 seconds. It returns at the first error.
            // When no error comes it returns after the full wait and leaves the verdict to the
            // caller's assertion.
            for (int i = 0; i < 200 && entity.ValidationErrors.Count == 0; i++) Thread.Sleep(25);
        }

        [Fact]
        public void LoadedEntitiesResolveTheirAssociations()
        {
            Seed();
            var loaded = Loaded();
            var category = loaded.Categories.Single();
            // The titles are sorted so the check does not depend on load order.
            Assert.Equal(new[] { "Alien", "Heat" }, category.Movies.Select(m => m.Title).OrderBy(t => t));
            // Assert.Same requires that every movie points to the very instance the context holds
            // for the category, not to a copy of it.
            Assert.All(loaded.Movies, m => Assert.Same(category, m.Category));
        }

        [Fact]
        public void RefusedValueNeverReachesTheField()
        {
            Seed();
            var movie = Loaded().Movies.First();
            // The setter is expected to throw. The next two checks show that the refused value
            // left neither the property nor the change tracking altered.
            Assert.Throws<ValidationException>(() => movie.TrailerLocation = "not a url");
            Assert.Null(movie.TrailerLocation);
            Assert.Equal(EntityState.Unmodified, movie.EntityState);
        }

        [Fact]
        public void SubmitEditsAndDeletesAndChecksRecentMovies()
        {
            var category = Seed();
            var loaded = Loaded();
            // The edit and the deletion go to the service together in one submission. A fresh load
            // then shows that only Heat is left, with its new director.
            loaded.Movies.Single(m => m.Title == "Heat").Director = "M. Mann";
            loaded.Movies.Remove(loaded.Movies.Single(m => m.Title == "Alien"));
            Assert.False(Server.Wait(loaded.SubmitChanges()).HasError);
            Assert.Equal("M. Mann", Loaded().Movies.Single().Director);

            // The movie is recent, with both director and title, and has no trailer. The
            // recent-movie rule should refuse it on the server and put its message on the entity.
            var recent = new Movie { Title = "Drive", Director = "Nicolas Winding Refn", DatePublished = new DateTime(2011, 9, 16), CategoryID = category.CategoryID };
            context.Movies.Add(recent);
            Assert.True(Server.Wait(context.SubmitChanges()).HasError);
            Assert.Contains(recent.ValidationErrors, e => e.ErrorMessage.StartsWith("If you know the director and the title"));
        }

        [Fact]
        public void RecentMovieCheckCountsAnUnsetDirectorAsUnknown()
        {
            // Neither director nor title is set, so the recent-movie rule has nothing to require
            // and must pass.
            var movie = new Movie { DatePublished = new DateTime(2011, 1, 1) };
            Assert.Equal(ValidationResult.Success, RIAServices.DomainServices.Validators.MovieValidators.RecentMovieCheck(movie));
        }

        [Fact]
        public void TitleAlreadyExistsAnswersWithAndWithoutCallback()
        {
            var category = Seed();
            var alien = category.Movies.Single(m => m.Title == "Alien");
            // The lookup ignores case, and an id of -1 excludes no movie, so "aLIEN" matches the
            // stored Alien.
            Assert.True(Server.Wait(context.TitleAlreadyExists("aLIEN", -1)).Value);
            // Passing Alien's own id leaves that movie out, so its own title is not reported as a
            // duplicate.
            Assert.False(Server.Wait(context.TitleAlreadyExists("alien", alien.MovieID)).Value);
            var answered = new ManualResetEventSlim();
            InvokeOperation<bool> seen = null;
            // The callback overload answers asynchronously. The event lets the test wait up to 30
            // seconds and then check both the result and the user state it passed in.
            context.TitleAlreadyExists("Brazil", -1, operation => { seen = operation; answered.Set(); }, "state");
            Assert.True(answered.Wait(TimeSpan.FromSeconds(30)));
            Assert.False(seen.Value);
            Assert.Equal("state", seen.UserState);
        }

        [Fact]
        public void TitleMustBeUniqueAddsItsErrorWhenTheServerAnswers()
        {
            Seed();
            // This movie is in no context. Setting the title alone starts the server check, whose
            // error arrives later.
            var copy = new Movie();
            copy.Title = "HEAT";
            WaitForErrors(copy);
            Assert.Equal("Title must be unique", copy.ValidationErrors.Single().ErrorMessage);

            var unique = new Movie();
            unique.Title = "Brazil";
            var heat = Loaded().Movies.Single(m => m.Title == "Heat");
            // Heat first gets its own title back and then the same title in lower case. Both must
            // pass, because the check leaves out the movie's own id.
            heat.Title = "Heat";
            heat.Title = "heat";
            // When no error is expected, each of these waits runs its full five seconds before the
            // empty checks.
            WaitForErrors(unique);
            WaitForErrors(heat);
            Assert.Empty(unique.ValidationErrors);
            Assert.Empty(heat.ValidationErrors);
        }
    }
}
