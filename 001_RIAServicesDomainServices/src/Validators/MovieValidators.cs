/*
 * Movie validation methods that return an error result or ValidationResult.Success. Two check one
 * member value; TrailerAndDirector pairs a proposed value with the movie's stored one;
 * RecentMovieCheck checks the whole movie at once.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RIAServices.DomainServices.Validators
{
    public static class MovieValidators
    {
        public static ValidationResult PublishedDateMustBeInThePast(DateTime publishedDate, ValidationContext validationContext)
        {
            if (publishedDate > DateTime.Now)
            {
                return new ValidationResult("You cannot input a date that's in the future.", new string[] { validationContext.MemberName });
            }

            return ValidationResult.Success;
        }

        public static ValidationResult TrailerAndDirector(string trailerOrDirector, ValidationContext validationContext)
        {
            Movie movie = (Movie)validationContext.ObjectInstance;

            // The member being validated uses the incoming proposed value, and the other field is
            // read from the movie, so either property can be checked before it is stored.
            string trailer = validationContext.MemberName == "TrailerLocation" ? trailerOrDirector : movie.TrailerLocation ;
            string director = validationContext.MemberName == "Director" ? trailerOrDirector : movie.Director;

            // Only a non-empty trailer with an empty director fails; an empty or null trailer, or
            // both filled in, passes. A null value counts as empty.
            if (!string.IsNullOrEmpty(trailer) && string.IsNullOrEmpty(director))
            {
                // The error is reported against both members so it appears on either field.
                return new ValidationResult("If a trailer is available, the director must be filled out.", 
                    new string[] { "TrailerLocation", "Director" });
            }

            return ValidationResult.Success;
        }

        public static ValidationResult RecentMovieCheck(Movie movie)
        {
            // The cutoff is strictly after midnight on 1 January 2010, so a movie published
            // exactly then is not treated as recent.
            if (!string.IsNullOrEmpty(movie.Director) && !string.IsNullOrEmpty(movie.Title)
                && movie.DatePublished > new DateTime(2010, 1, 1) && string.IsNullOrEmpty(movie.TrailerLocation))
            {
                return new ValidationResult("If you know the director and the title, and the movie is recent, you must fill out a location for the trailer.");
            }

            return ValidationResult.Success;
        }
    }
}
