/*
 * Validation attribute that rejects any DateTime later than the current local time and reports the
 * error against the member being validated.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RIAServices.DomainServices.Validators
{
    public class DateMustBeInThePastAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Value must be a boxed DateTime; a date equal to now passes.
            DateTime date = (DateTime)value;

            if (date > DateTime.Now)
            {
                return new ValidationResult("You cannot input a date that's in the future.", new string[] { validationContext.MemberName });
            }

            return ValidationResult.Success;
        }
    }
}
