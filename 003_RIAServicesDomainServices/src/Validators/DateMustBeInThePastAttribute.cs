/*
 * Rejects a DateTime later than the current local time, reporting the error against the validated
 * member; Movie.DatePublished uses it.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RIAServices.DomainServices.Validators
{
    public class DateMustBeInThePastAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            DateTime dateValue = (DateTime)value;

            // A value equal to now passes; only later moments fail.
            if (dateValue > DateTime.Now)
            {
                return new ValidationResult("You cannot input a date that's in the future.",
                    new[] {validationContext.MemberName});
            }
            
            return ValidationResult.Success;
        }
    }
}
