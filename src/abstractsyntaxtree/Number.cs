/*
 * Constant expression node that parses its text once with a '.' decimal separator and returns that
 * value on every evaluation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace abstractsyntaxtree
{
    public class Number : Expression
    {
        private double exp1;
        public Number(string exp1)
        {
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberDecimalSeparator = ".";
            // The exact text "NaN" is stored as 0, and "Infinity" as 2147483647 (Int32.MaxValue).
            if (exp1.Equals("NaN"))
            {
               exp1  = "0";
            }
            else if (exp1.Equals("Infinity"))
            {
                exp1 = Int32.MaxValue + "";
            }
            this.exp1 =Double.Parse(exp1, nfi);
        }

        public override double evaluate(Dictionary<char, double> unknowns)
        {
            return exp1;
        }
    }
}
