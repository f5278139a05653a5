/*
 * Validates that a number is strictly greater than a threshold given to one of five numeric
 * constructors, each recording the threshold and its type. IsValid compares directly when the
 * value's type matches and through doubles otherwise.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace System.ComponentModel.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Parameter, AllowMultiple = false)]
    public class GreaterThanAttribute : ValidationAttribute
    {
        public object Value { get; set; }

        public Type OperandType { get; set; }

        public GreaterThanAttribute(int value)
        {
            Value = value;
            OperandType = typeof(int);
        }

        public GreaterThanAttribute(double value)
        {
            Value = value;
            OperandType = typeof(double);
        }

        public GreaterThanAttribute(short value)
        {
            Value = value;
            OperandType = typeof(short);
        }

        public GreaterThanAttribute(long value)
        {
            Value = value;
            OperandType = typeof(long);
        }

        public GreaterThanAttribute(float value)
        {
            Value = value;
            OperandType = typeof(float);
        }

        /// <summary>
        /// Uses a fixed template with the display name and threshold, ignoring any ErrorMessage set
        /// on the attribute.
        /// </summary>
        public override string FormatErrorMessage(string name)
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "{0}的值必须大于{1}", new object[] { name, Value });
        }

        public override bool IsValid(object value)
        {
          if (value != null)
            {
                // [GreaterThan(0)] on a decimal 0.5 compares 0.5 > 0.0 as doubles; on an int,
                // 0.CompareTo(5) is negative, so 5 passes.
                if (value.GetType() != OperandType) return Convert.ToDouble(value) > Convert.ToDouble(Value);
                var thisValue = (IComparable)Value;
                return thisValue.CompareTo(value)<0;
            }
          // Unlike the other validators here, null fails.
          return false;

        }
    }
}
