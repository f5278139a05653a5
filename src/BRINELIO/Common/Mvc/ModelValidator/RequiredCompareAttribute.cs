/*
 * Makes a property required only when another property on the same object holds the integer 0, on
 * the server through IsValid and in the browser through a requiredcompare client rule. The other
 * property is named in the constructor and read by reflection at validation time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace BRINELIO.Common.Mvc.ModelValidator
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RequiredCompareAttribute: ValidationAttribute,IClientValidatable
    {
        private const string DefaultErrorMessage = "{0}不能为空";

        public string OtherProperty { get; private set; }

        public RequiredCompareAttribute(string otherProperty)
            : base(DefaultErrorMessage)
        {
            // An empty dependency name fails when the attribute is instantiated, not during
            // validation.
            if (string.IsNullOrEmpty(otherProperty))
            {
                throw new ArgumentNullException("otherproperty");
            }

            OtherProperty = otherProperty;
        }

        public override string FormatErrorMessage(string name)
        {
            return string.Format(ErrorMessageString,
                name);
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {

           var info = validationContext.ObjectInstance.GetType().GetProperty(OtherProperty);
           object otherValue = info.GetValue(validationContext.ObjectInstance, null);
           // The other value is parsed from its text with int.Parse, which throws FormatException
           // for non-integer text; null gives null and skips the check.
           var compareValue = otherValue == null ? (int?)null : int.Parse(otherValue.ToString());
           if (compareValue == 0)
            {
                // Null, empty or whitespace text counts as missing.
                if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                {
                    return new ValidationResult(FormatErrorMessage(validationContext.DisplayName));
                }
            }
            return ValidationResult.Success;
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            var rule = new ModelClientValidationRule
            {
                ErrorMessage = FormatErrorMessage(metadata.GetDisplayName()),
                ValidationType = "requiredcompare"
            };

            // Client script must read the dependency under the otherproperty parameter of the
            // requiredcompare rule.
            rule.ValidationParameters.Add("otherproperty", OtherProperty);

            return new[] { rule };
        }
    }
}
