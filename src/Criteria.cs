/*
 * Parses one comparison such as "Width >= 5" into a property name, an operator and the value text,
 * and marks it Numeric for ordering or "==" operators and Compare for a single "=".
 */
using System;

namespace Bentley.Xfm.SymbologyIntegrator
{
    public class Criteria
    {
        /// <summary>
        /// Compare is the first member, so it is also the Type left on a criteria string with no
        /// operator.
        /// </summary>
        public enum CriteriaType
        {
            Compare,
            Numeric,
        }

        public string Operand { get; private set; }
        public string Property { get; private set; }
        public Criteria.CriteriaType Type { get; private set; }
        public string ValuesString { get; private set; }

        /// <summary>
        /// A null or empty string, or one without an operator, leaves Type, Operand, Property and
        /// ValuesString at their defaults.
        /// </summary>
        public Criteria(string criteria)
        {
            // get criteria string, and parse
            if (!string.IsNullOrEmpty(criteria))
            {
                // Two-character operators are tested before their one-character prefixes, so
                // "Width <= 5" takes "<=" rather than "<", and "A == 1" takes "==" rather than
                // "=".
                if (criteria.Contains("=="))
                {
                    Type = Criteria.CriteriaType.Numeric;
                    Operand = "==";
                }
                else if (criteria.Contains("<="))
                {
                    Type = Criteria.CriteriaType.Numeric;
                    Operand = "<=";
                }
                else if (criteria.Contains(">="))
                {
                    Type = Criteria.CriteriaType.Numeric;
                    Operand = ">=";
                }
                else if (criteria.Contains("<"))
                {
                    Type = Criteria.CriteriaType.Numeric;
                    Operand = "<";
                }
                else if (criteria.Contains(">"))
                {
                    Type = Criteria.CriteriaType.Numeric;
                    Operand = ">";
                }
                else if (criteria.Contains("="))
                {
                    Type = Criteria.CriteriaType.Compare;
                    Operand = "=";
                }

                // No operator was found, so there is nothing to split.
                if (Operand == null)
                {
                    return;
                }

                // Only the text before the first and second occurrence of the operator is kept;
                // for "a < b < c" the property is "a" and the value is "b".
                var critParts = criteria.Trim().Split(new String[] { Operand }, StringSplitOptions.None);
                this.Property = critParts[0].Trim();
                this.ValuesString = critParts[1].Trim();
                // The match is case-insensitive, so "Status = IsNull" and "Status = isnull" both
                // store an empty ValuesString.
                if (this.ValuesString.ToLower() == "isnull")
                {
                    this.ValuesString = string.Empty;
                }
            }



        }



    }
}
