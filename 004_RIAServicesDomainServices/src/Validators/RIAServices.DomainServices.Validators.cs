/*
 * Holds the rules that Movie's metadata attributes point to: an attribute that rejects future
 * dates, and static methods that CustomValidation finds by name and calls either per property,
 * with the proposed value and a ValidationContext, or once with the whole Movie. Each returns
 * ValidationResult.Success or a result naming the members in error.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RIAServices.DomainServices.Validators
{
    public class DateMustBeInThePastAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            DateTime dateToEvaluate = (DateTime)value;

            // A strict comparison against local time, so a date equal to the current moment
            // passes.
            if (dateToEvaluate > DateTime.Now)
            {
                return new ValidationResult("You cannot input a date that's in the future.", new[]{validationContext.MemberName});
            }

            return ValidationResult.Success;
        }
    }

    public static class MovieValidators
    {
        public static ValidationResult PublishedDateMustBeInThePast(DateTime publishedDate, ValidationContext validationContext)
        {
            if (publishedDate > DateTime.Now)
            {
                return new ValidationResult("You cannot input a date that's in the future.", new[] { validationContext.MemberName });
            }

            return ValidationResult.Success;
        }

        public static ValidationResult TrailerAndDirector(string trailerOrDirector, ValidationContext validationContext)
        {
            Movie movieToEvaluate = (Movie)validationContext.ObjectInstance;
            // The member being validated uses the proposed value, because the entity may not hold
            // it yet; the other member is read from the entity as it stands.
            string trailer = validationContext.MemberName == "TrailerLocation" ? trailerOrDirector : movieToEvaluate.TrailerLocation;
            string director = validationContext.MemberName == "Director" ? trailerOrDirector : movieToEvaluate.Director;
            

            if (!string.IsNullOrEmpty(trailer) && string.IsNullOrEmpty(director))
            {
                return new ValidationResult("If a trailer is available, the director must be filled out.", new[]{"TrailerLocation", "Director"});                
            }

            return ValidationResult.Success;
        }

        public static ValidationResult RecentMovieCheck(Movie movie)
        {
            // A Director or Title left unset counts as unknown, like an empty one.
            if (!string.IsNullOrEmpty(movie.Director) && !string.IsNullOrEmpty(movie.Title) && 
                movie.DatePublished > new DateTime(2010,1,1) && string.IsNullOrEmpty(movie.TrailerLocation))
            {
                return new ValidationResult("If you know the director and the title, and the movie is recent, you must fill out a location for the trailer.");
            }

            return ValidationResult.Success;
        }

        public static ValidationResult TitleMustBeUnique(string title, ValidationContext validationContext)
        {
            ValidationResult result = new ValidationResult("Title must be unique", new[] { validationContext.MemberName });
            Movie movieToEvaluate = (Movie)validationContext.ObjectInstance;
            // -1 is passed when the movie has no positive key yet.
            int movieID = -1;

            // if movieToEvaluate has a MovieID greater than zero,
            // then we are updating, so we want to pass
            // in the MovieID so that it doesn't match on itself
            if (movieToEvaluate.MovieID > 0)
            {
                movieID = movieToEvaluate.MovieID;
            }

            // A new domain service is created for each validation call.
            MovieDomainService service = new MovieDomainService();
            if (service.TitleAlreadyExists(title, movieID))
            {
                return result;
            }

            return ValidationResult.Success;
        }
    }
}
