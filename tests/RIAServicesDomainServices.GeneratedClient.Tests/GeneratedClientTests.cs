/*
 * Drives the generated client context against a live domain service host, checking loading, client
 * and server validation, submits and association fix-up. xUnit makes a new instance per test, so
 * each test gets its own Server, which recreates the database, and its own MovieDomainContext;
 * Dispose closes the host. Seed fills the database through that context, and Loaded reads
 * everything back into a second context, so assertions on it see only what the server stored.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ServiceModel.DomainServices.Client;
using RIAServices.DomainServices;
using Xunit;

namespace RIAServicesDomainServices.Client.Tests
{
    public class GeneratedClientTests : IDisposable
    {
        private readonly Server server = new Server();
        private readonly MovieDomainContext context = new MovieDomainContext();

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>
        /// Submits the category alone first and only then adds the two movies under it; after the
        /// first submit the category carries the key the server gave it, which
        /// SubmitAddsEditsAndDeletes checks is above 0.
        /// </summary>
        private Category Seed()
        {
            var category = new Category { Description = "Drama" };
            context.Categories.Add(category);
            Assert.False(Server.Wait(context.SubmitChanges()).HasError);
            category.Movies.Add(new Movie { Title = "Alien", Director = "Ridley Scott", DatePublished = new DateTime(1979, 5, 25) });
            category.Movies.Add(new Movie { Title = "Heat", Director = "Michael Mann", DatePublished = new DateTime(1995, 12, 15) });
            Assert.False(Server.Wait(context.SubmitChanges()).HasError);
            return category;
        }

        /// <summary>
        /// Categories are loaded before movies, and the association test expects each movie's
        /// Category to be the loaded category instance.
        /// </summary>
        private static MovieDomainContext Loaded()
        {
            var loaded = new MovieDomainContext();
            Server.Wait(loaded.Load(loaded.GetCategoriesQuery()));
            Server.Wait(loaded.Load(loaded.GetMoviesQuery()));
            return loaded;
        }

        [Fact]
        public void LoadedEntitiesResolveTheirAssociations()
        {
            Seed();
            var loaded = Loaded();
            var category = loaded.Categories.Single();
            Assert.Equal(EntityState.Unmodified, category.EntityState);
            Assert.Equal(new[] { "Alien", "Heat" }, category.Movies.Select(m => m.Title).OrderBy(t => t));
            Assert.All(loaded.Movies, m => Assert.Same(category, m.Category));
        }

        [Fact]
        public void RefusedValueLeavesFieldAndStateAndLoadedKeyCannotChange()
        {
            Seed();
            var movie = Loaded().Movies.First();
            // Director is checked in its setter: a two-character value throws with the 3-to-50
            // message, and the field and EntityState stay as they were.
            var refused = Assert.Throws<ValidationException>(() => movie.Director = "Al");
            Assert.Equal("You must input between 3 and 50 characters.", refused.Message);
            Assert.Equal(EntityState.Unmodified, movie.EntityState);
            Assert.NotEqual("Al", movie.Director);
            int id = movie.MovieID;
            // A loaded movie refuses a new key, while a movie that was never loaded takes one
            // freely, as the next lines show.
            Assert.Throws<ValidationException>(() => movie.MovieID = id + 10);
            Assert.Equal(id, movie.MovieID);
            var fresh = new Movie { MovieID = 5 };
            Assert.Equal(5, fresh.MovieID);
        }

        [Fact]
        public void SubmitAddsEditsAndDeletes()
        {
            var seeded = Seed();
            Assert.True(seeded.CategoryID > 0);
            Assert.All(seeded.Movies, m => Assert.True(m.MovieID > 0 && m.EntityState == EntityState.Unmodified));
            var loaded = Loaded();
            var heat = loaded.Movies.Single(m => m.Title == "Heat");
            heat.Director = "M. Mann";
            Assert.Equal(EntityState.Modified, heat.EntityState);
            loaded.Movies.Remove(loaded.Movies.Single(m => m.Title == "Alien"));
            Assert.False(Server.Wait(loaded.SubmitChanges()).HasError);
            Assert.Equal(EntityState.Unmodified, heat.EntityState);
            var after = Loaded();
            Assert.Equal("M. Mann", after.Movies.Single().Director);
        }

        [Fact]
        public void RecentMovieCheckRunsBeforeAnythingIsSent()
        {
            var category = Seed();
            var recent = new Movie { Title = "Drive", Director = "Nicolas Winding Refn", DatePublished = new DateTime(2011, 9, 16), CategoryID = category.CategoryID };
            context.Movies.Add(recent);
            // The client-side RecentMovieCheck fails, so the movie stays New and the later load
            // still finds only the two seeded movies.
            var submit = Server.Wait(context.SubmitChanges());
            Assert.True(submit.HasError);
            Assert.Contains(recent.ValidationErrors, e => e.ErrorMessage.StartsWith("If you know the director and the title"));
            Assert.Equal(EntityState.New, recent.EntityState);
            Assert.Equal(2, Loaded().Movies.Count);
        }

        [Fact]
        public void ValidatorsCountAnUnsetDirectorOrTitleAsEmpty()
        {
            // The setter throws inside the object initializer, as Director is still unset; with
            // Director set first, the trailer can later be cleared back to null.
            var refused = Assert.Throws<ValidationException>(() => new Movie { TrailerLocation = "http://example.org/alien" });
            Assert.Equal("If a trailer is available, the director must be filled out.", refused.Message);
            var movie = new Movie { Director = "Ridley Scott", TrailerLocation = "http://example.org/alien" };
            movie.TrailerLocation = null;
            Assert.Null(movie.TrailerLocation);
            var untitled = new Movie { Director = "Ridley Scott", DatePublished = new DateTime(2011, 1, 1) };
            // A 2011 movie with a director but no title passes RecentMovieCheck, so a missing
            // title counts as not known.
            Assert.Equal(ValidationResult.Success, RIAServices.DomainServices.Validators.MovieValidators.RecentMovieCheck(untitled));
        }

        [Fact]
        public void ChangeThatTheServerRefusesKeepsItsError()
        {
            var category = Seed();
            // The title differs from the seeded Alien only in case, and the server still refuses
            // it as not unique.
            var copy = new Movie { Title = "ALIEN", Director = "Someone Else", DatePublished = new DateTime(1990, 1, 1), CategoryID = category.CategoryID };
            context.Movies.Add(copy);
            var submit = Server.Wait(context.SubmitChanges());
            Assert.True(submit.HasError);
            Assert.Equal("Title must be unique", copy.ValidationErrors.Single().ErrorMessage);
            // MovieID stays 0 because the server refused the copy and gave it no key.
            Assert.Equal(0, copy.MovieID);
        }

        [Fact]
        public void AssociationsFollowAChangedForeignKeyAndAddOrRemove()
        {
            Seed();
            var loaded = Loaded();
            var comedy = new Category { Description = "Comedy" };
            loaded.Categories.Add(comedy);
            // The new category is submitted so that it has its own CategoryID before heat is moved
            // to it.
            Server.Wait(loaded.SubmitChanges());
            var drama = loaded.Categories.Single(c => c.Description == "Drama");
            var heat = loaded.Movies.Single(m => m.Title == "Heat");

            // Each of the three steps checks both ends: the key, the reference and both
            // categories' Movies collections move together, and removing sets the key back to 0.
            heat.CategoryID = comedy.CategoryID;
            Assert.Same(comedy, heat.Category);
            Assert.Contains(heat, comedy.Movies);
            Assert.DoesNotContain(heat, drama.Movies);

            drama.Movies.Add(heat);
            Assert.Same(drama, heat.Category);
            Assert.Equal(drama.CategoryID, heat.CategoryID);
            Assert.DoesNotContain(heat, comedy.Movies);

            drama.Movies.Remove(heat);
            Assert.Null(heat.Category);
            Assert.Equal(0, heat.CategoryID);
            Assert.DoesNotContain(heat, drama.Movies);
        }
    }
}
