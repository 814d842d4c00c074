/*
 * Exercises MovieDomainService in-process through the Database helpers, with no HTTP in between.
 * The constructor resets the database, and xUnit creates a new instance for every test, so each
 * test starts from an empty schema. Records are added, changed and deleted through change sets.
 * The tests then check the stored rows with plain SQL and the listings through the query
 * operations. They also cover the title lookup, the validation rules on movies and how unknown
 * operation names are refused. The validators are also called directly, without any database work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ServiceModel.DomainServices.Server;
using RIAServices.DomainServices;
using Xunit;

namespace RIAServicesDomainServices.Server.Tests
{
    [Collection("Database")]
    public class ServerTests
    {
        public ServerTests()
        {
            Database.Reset();
        }

        private static Category AddCategory(string description)
        {
            var category = new Category { Description = description };
            // The submit fills in the category's key, which later records refer to.
            Assert.False(Database.Submit(new ChangeSetEntry(1, category, null, DomainOperation.Insert)).HasError);
            return category;
        }

        private static Movie NewMovie(int categoryId, string title)
        {
            // The director and the 1982 date satisfy the movie rules, so the movie is accepted
            // unless a test changes a field.
            return new Movie { Title = title, Director = "Ridley Scott", CategoryID = categoryId, DatePublished = new DateTime(1982, 6, 25) };
        }

        private static Movie AddMovie(int categoryId, string title)
        {
            var movie = NewMovie(categoryId, title);
            var result = Database.Submit(new ChangeSetEntry(1, movie, null, DomainOperation.Insert));
            // The failure message joins the entry's validation errors, so a refused insert shows
            // its reasons.
            Assert.False(result.HasError, string.Join("; ", result.ChangeSetEntries[0].ValidationErrors.Select(e => e.ErrorMessage)));
            return movie;
        }

        [Fact]
        public void RecordsOfEveryTypeAreAddedListedChangedAndDeleted()
        {
            var category = AddCategory("Drama");
            var movie = AddMovie(category.CategoryID, "Blade Runner");
            var member = new Member { Name = "Smith", FirstName = "Ann", DateOfBirth = new DateTime(1980, 1, 2) };
            var employee = new Employee { UserName = "bob", Password = "secret", Email = "bob@example.org", FirstName = "Bob", LastName = "Jones", DateOfBirth = new DateTime(1975, 3, 4) };
            // Two records go in one change set. Each entry has its own id within that set.
            Assert.False(Database.Submit(new ChangeSetEntry(1, member, null, DomainOperation.Insert), new ChangeSetEntry(2, employee, null, DomainOperation.Insert)).HasError);
            // The rental uses the keys that the earlier submits filled in, so it can only be built
            // after them.
            var rental = new RentalHistory { MovieID = movie.MovieID, MemberID = member.MemberID, EmployeeID = employee.EmployeeID, DateOut = new DateTime(2009, 5, 6) };
            Assert.False(Database.Submit(new ChangeSetEntry(1, rental, null, DomainOperation.Insert)).HasError);

            Assert.Equal("Drama", Database.Scalar("SELECT Description FROM Categories WHERE CategoryID = " + category.CategoryID));
            Assert.Equal("Blade Runner", Database.Scalar("SELECT Title FROM Movies WHERE MovieID = " + movie.MovieID));
            Assert.Equal("Ann", Database.Scalar("SELECT FirstName FROM Members WHERE MemberID = " + member.MemberID));
            Assert.Equal("bob", Database.Scalar("SELECT UserName FROM Employees WHERE EmployeeID = " + employee.EmployeeID));
            Assert.Equal(movie.MovieID, Database.Scalar("SELECT MovieID FROM RentalHistories WHERE RentalHistoryID = " + rental.RentalHistoryID));

            Assert.Equal("Drama", Database.Query("GetCategories").Cast<Category>().Single().Description);
            Assert.Equal("Blade Runner", Database.Query("GetMovies").Cast<Movie>().Single().Title);
            Assert.Equal("Smith", Database.Query("GetMembers").Cast<Member>().Single().Name);
            Assert.Equal("Jones", Database.Query("GetEmployees").Cast<Employee>().Single().LastName);
            var listedRental = Database.Query("GetRentalHistories").Cast<RentalHistory>().Single();
            Assert.Equal(new DateTime(2009, 5, 6), listedRental.DateOut);
            Assert.Null(listedRental.DateReturned);

            // An update carries the full new record and the stored one as its original. The
            // category update travels in the same change set.
            var changed = new RentalHistory { RentalHistoryID = rental.RentalHistoryID, MovieID = movie.MovieID, MemberID = member.MemberID, EmployeeID = employee.EmployeeID, DateOut = rental.DateOut, DateReturned = new DateTime(2009, 5, 9) };
            var changedCategory = new Category { CategoryID = category.CategoryID, Description = "Drama and crime" };
            Assert.False(Database.Submit(new ChangeSetEntry(1, changed, rental, DomainOperation.Update), new ChangeSetEntry(2, changedCategory, category, DomainOperation.Update)).HasError);
            Assert.Equal(new DateTime(2009, 5, 9), Database.Query("GetRentalHistories").Cast<RentalHistory>().Single().DateReturned);
            Assert.Equal("Drama and crime", Database.Scalar("SELECT Description FROM Categories"));

            // Deletes carry only the keys. Each record is listed before the records it refers to:
            // rentals first, categories last.
            Assert.False(Database.Submit(
                new ChangeSetEntry(1, new RentalHistory { RentalHistoryID = rental.RentalHistoryID }, null, DomainOperation.Delete),
                new ChangeSetEntry(2, new Member { MemberID = member.MemberID }, null, DomainOperation.Delete),
                new ChangeSetEntry(3, new Employee { EmployeeID = employee.EmployeeID }, null, DomainOperation.Delete),
                new ChangeSetEntry(4, new Movie { MovieID = movie.MovieID }, null, DomainOperation.Delete),
                new ChangeSetEntry(5, new Category { CategoryID = category.CategoryID }, null, DomainOperation.Delete)).HasError);
            foreach (string table in new[] { "RentalHistories", "Members", "Employees", "Movies", "Categories" })
            {
                // COUNT(*) comes back from SQLite as a long, hence 0L.
                Assert.Equal(0L, Database.Scalar("SELECT COUNT(*) FROM " + table));
            }
        }

        [Fact]
        public void ChangedMovieKeepsItsOwnTitle()
        {
            var category = AddCategory("Drama");
            var movie = AddMovie(category.CategoryID, "Alien");
            // The update keeps the title "Alien". The uniqueness rule must leave out the movie's
            // own id, or this update would be refused.
            var changed = NewMovie(category.CategoryID, "Alien");
            changed.MovieID = movie.MovieID;
            changed.Director = "Ridley Scott Jr";
            var result = Database.Submit(new ChangeSetEntry(1, changed, movie, DomainOperation.Update));
            Assert.False(result.HasError);
            Assert.Equal("Ridley Scott Jr", Database.Scalar("SELECT Director FROM Movies"));
        }

        [Fact]
        public void TitleAlreadyExistsIgnoresLetterCaseAndLeavesOutAPositiveId()
        {
            var category = AddCategory("Drama");
            var movie = AddMovie(category.CategoryID, "Blade Runner");
            // Invoke takes every parameter as a string, so the id is converted with ToString.
            Func<string, int, object> exists = (title, id) => Database.Invoke("TitleAlreadyExists",
                new Dictionary<string, string> { { "title", title }, { "currentMovieId", id.ToString() } });
            // The cases: a mixed-case match with -1 is found. An unknown title is not. The movie's
            // own id excludes it. A positive id that belongs to another movie excludes nothing, so
            // the match is still reported.
            Assert.Equal(true, exists("bLADE rUNNER", -1));
            Assert.Equal(false, exists("Alien", -1));
            Assert.Equal(false, exists("blade runner", movie.MovieID));
            Assert.Equal(true, exists("blade runner", movie.MovieID + 1));
        }

        [Theory]
        [InlineData("future", "You cannot input a date that's in the future.")]
        [InlineData("trailerWithoutDirector", "You must provide a director for this movie.")]
        [InlineData("malformedTrailer", "You must input a valid URL.")]
        [InlineData("recentWithoutTrailer", "If you know the director and the title, and the movie is recent, you must fill out a location for the trailer.")]
        [InlineData("shortDirector", "You must input between 3 and 50 characters.")]
        [InlineData("duplicateTitle", "Title must be unique")]
        public void RefusedMovieComesBackWithItsErrorAndNothingIsStored(string fault, string message)
        {
            var category = AddCategory("Drama");
            AddMovie(category.CategoryID, "Blade Runner");
            var movie = NewMovie(category.CategoryID, "Alien");
            switch (fault)
            {
                // A trailer is set as well, since the recent-movie message asks for one when
                // director and title are known. That leaves the future date as the fault under
                // test.
                case "future": movie.DatePublished = DateTime.Now.AddDays(2); movie.TrailerLocation = "http://example.org/a"; break;
                case "trailerWithoutDirector": movie.Director = ""; movie.TrailerLocation = "http://example.org/a"; break;
                // The ftp scheme is expected to fail the URL check.
                case "malformedTrailer": movie.TrailerLocation = "ftp://example.org/a"; break;
                case "recentWithoutTrailer": movie.DatePublished = new DateTime(2011, 1, 1); break;
                case "shortDirector": movie.Director = "Al"; break;
                // An upper-case copy of the stored "Blade Runner", so the duplicate is found
                // regardless of case.
                case "duplicateTitle": movie.Title = "BLADE RUNNER"; break;
            }
            var other = new Category { Description = "Sent with the movie" };
            var result = Database.Submit(new ChangeSetEntry(1, movie, null, DomainOperation.Insert), new ChangeSetEntry(2, other, null, DomainOperation.Insert));
            Assert.True(result.HasError);
            // Contains is used because the entry may carry other errors next to the expected one.
            Assert.Contains(message, result.ChangeSetEntries[0].ValidationErrors.Select(e => e.ErrorMessage));
            Assert.Equal(1L, Database.Scalar("SELECT COUNT(*) FROM Movies"));
            Assert.Equal(1L, Database.Scalar("SELECT COUNT(*) FROM Categories"));
        }

        [Fact]
        public void TrailerWithoutDirectorIsRefusedByTheCrossFieldRule()
        {
            // Category 1 is never stored. The validator is called directly and touches no
            // database.
            var movie = NewMovie(1, "Alien");
            movie.TrailerLocation = "http://example.org/a";
            var context = new ValidationContext(movie, null, null) { MemberName = "Director" };
            // The movie still has "Ridley Scott" as its director. Because the check is expected to
            // fail on the empty value passed in, the rule must judge that value and not the
            // entity's property.
            var result = RIAServices.DomainServices.Validators.MovieValidators.TrailerAndDirector("", context);
            Assert.Equal("If a trailer is available, the director must be filled out.", result.ErrorMessage);
        }

        [Fact]
        public void RecentMovieCheckCountsAnUnsetDirectorOrTitleAsUnknown()
        {
            // Title without director, and then director without title. Either missing field makes
            // the director or title unknown, so the rule passes.
            var movie = new Movie { Title = "Alien", DatePublished = new DateTime(2011, 1, 1) };
            Assert.Equal(ValidationResult.Success, RIAServices.DomainServices.Validators.MovieValidators.RecentMovieCheck(movie));
            movie = new Movie { Director = "Ridley Scott", DatePublished = new DateTime(2011, 1, 1) };
            Assert.Equal(ValidationResult.Success, RIAServices.DomainServices.Validators.MovieValidators.RecentMovieCheck(movie));
        }

        [Fact]
        public void UnknownOperationsAreRefused()
        {
            // An unknown query name is refused. So is GetMovies when it is called as an invoke
            // operation, since it is a query.
            Assert.Throws<InvalidOperationException>(() => Database.Query("GetNothing"));
            Assert.Throws<InvalidOperationException>(() => Database.Invoke("GetMovies", new Dictionary<string, string>()));
        }
    }
}
