/*
 * Checks the model validation attributes through DataAnnotations and through the MVC client-rule
 * hook. Booking carries one property for each rule, and Valid builds an instance that passes them
 * all. Each test then spoils or probes a rule and compares the error text that comes back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using BRINELIO.Common.Mvc.ModelValidator;
using Xunit;

namespace BRINELIO.Common.Tests.Mvc
{
    public class Booking
    {
        /// <summary>
        /// Mode 1 at day precision means the date must fall after today, so a time later today
        /// still fails, while a null Arrival passes.
        /// </summary>
        [Display(Name = "到达时间")]
        [CurrentTimeCompare(1, true)]
        public DateTime? Arrival { get; set; }

        public int Kind { get; set; }

        /// <summary>
        /// Reason becomes required when Kind is 0 and not when Kind is 1, and the message uses the
        /// Display name.
        /// </summary>
        [Display(Name = "原因")]
        [RequiredCompare("Kind")]
        public string Reason { get; set; }

        public int? Grade { get; set; }

        /// <summary>
        /// Remark is required when Grade is 0 and not when Grade is null; with no Display name, the
        /// message uses the property name.
        /// </summary>
        [RequiredCompare("Grade")]
        public string Remark { get; set; }

        [GreaterThan(0)]
        public int? Count { get; set; }

        /// <summary>
        /// A null Rate fails this rule, as the expected errors show.
        /// </summary>
        [GreaterThan(0.5)]
        public double? Rate { get; set; }
    }

    public class ValidatorTests
    {
        private static List<string> Errors(Booking booking)
        {
            var results = new List<ValidationResult>();
            // Passing true runs every property attribute; without it, only [Required] would be
            // checked.
            Validator.TryValidateObject(booking, new ValidationContext(booking), results, true);
            return results.Select(r => r.ErrorMessage).ToList();
        }

        private static Booking Valid()
        {
            // Arrival set to tomorrow meets mode 1, and Kind 1 leaves Reason optional.
            return new Booking { Arrival = DateTime.Now.AddDays(1), Kind = 1, Count = 1, Rate = 0.6 };
        }

        [Fact]
        public void ValidBookingPassesAndEachRuleReportsItsField()
        {
            Assert.Empty(Errors(Valid()));
            Assert.Empty(Errors(new Booking { Kind = 1, Count = 1, Rate = 1 }));

            var booking = Valid();
            booking.Arrival = DateTime.Now;
            booking.Kind = 0;
            booking.Grade = 0;
            booking.Count = 0;
            booking.Rate = null;
            // The errors come in the order the properties are declared.
            Assert.Equal(new[] { "到达时间必须大于当前时间", "原因不能为空", "Remark不能为空", "Count的值必须大于0", "Rate的值必须大于0.5" }, Errors(booking));
            // Decimal values are compared too: 0.5 passes against 0, and 0 fails.
            Assert.True(new GreaterThanAttribute(0).IsValid(0.5m));
            Assert.False(new GreaterThanAttribute(0).IsValid(0m));
        }

        [Fact]
        public void CurrentTimeCompareModesAtDayAndMinutePrecision()
        {
            DateTime now = DateTime.Now;
            // Modes as tested: -1 is before, 0 is the same day, 1 is after, 2 is on or after, and
            // 3 is on or before the current date.
            Assert.True(new CurrentTimeCompareAttribute(-1, true).IsValid(now.AddDays(-1)));
            Assert.False(new CurrentTimeCompareAttribute(-1, true).IsValid(now));
            Assert.True(new CurrentTimeCompareAttribute(0, true).IsValid(now.Date));
            Assert.False(new CurrentTimeCompareAttribute(0, true).IsValid(now.AddDays(1)));
            Assert.True(new CurrentTimeCompareAttribute(2, true).IsValid(now));
            Assert.False(new CurrentTimeCompareAttribute(2, true).IsValid(now.AddDays(-1)));
            Assert.True(new CurrentTimeCompareAttribute(3, true).IsValid(now));
            Assert.False(new CurrentTimeCompareAttribute(3, true).IsValid(now.AddDays(1)));
            // With false the comparison keeps the minutes, so two minutes ago counts as before
            // now.
            Assert.True(new CurrentTimeCompareAttribute(-1, false).IsValid(now.AddMinutes(-2)));
            Assert.False(new CurrentTimeCompareAttribute(1, false).IsValid(now.AddMinutes(-2)));
            // A null value is valid.
            Assert.True(new CurrentTimeCompareAttribute(1, false).IsValid(null));
            Assert.Equal("日期必须小于并等于当前时间", new CurrentTimeCompareAttribute(3, true).FormatErrorMessage("日期"));
        }

        [Fact]
        public void RequiredCompareOffersItsClientRule()
        {
            // No controller context is needed, and the rule carries the other property's name and
            // the message built from the Display name.
            var metadata = ModelMetadataProviders.Current.GetMetadataForProperty(null, typeof(Booking), "Reason");
            var rule = new RequiredCompareAttribute("Kind").GetClientValidationRules(metadata, null).Single();
            Assert.Equal("requiredcompare", rule.ValidationType);
            Assert.Equal("Kind", rule.ValidationParameters["otherproperty"]);
            Assert.Equal("原因不能为空", rule.ErrorMessage);
        }
    }
}
