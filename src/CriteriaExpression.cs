/*
 * Splits a criteria string on "&&" and "||" into its single comparisons and the operators between
 * them, keeping both in their original order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Bentley.Xfm.SymbologyIntegrator
{
    public class CriteriaExpression
    {
        public List<string> Operators { get; private set; }
        public List<Criteria> Criterion { get; private set; }

        public CriteriaExpression(string criteriaExpression)
        {
            Operators = new List<string>();
            Criterion = new List<Criteria>();

            // The capture group makes Regex.Split keep each operator in the result, so "a=1 && b>2
            // || c<3" gives five blocks.
            string pattern = @"(&&|\|\|)";
            string[] blocks = Regex.Split(criteriaExpression, pattern);

            for (int i = 0; i <= blocks.GetUpperBound(0); i++)
            {
                string objectString = blocks[i].Trim();
                if (objectString.Equals("&&") || objectString.Equals("||"))
                {
                    Operators.Add(objectString);
                }
                else
                {
                    // An empty block, as from a leading or doubled operator, still adds a
                    // Criteria, which keeps its default values.
                    Criterion.Add(new Criteria(objectString));
                }
            }
        }


    }
}
