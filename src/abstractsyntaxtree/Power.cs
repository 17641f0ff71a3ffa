/*
 * Expression node that raises the base child to the power of the exponent child with Math.Pow,
 * both evaluated with the same variables; 2 and 3 give 8.
 */
using System;
using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class Power : Expression
    {
        private Expression exp1, exponent;
        //power for exp1 and exponent both variable
        public Power(Expression exp1, Expression exponent)
        {
            this.exp1 = exp1;
            this.exponent = exponent;
        }

        public override double evaluate(Dictionary<char, double> unknowns)
        {
            return Math.Pow(exp1.evaluate(unknowns), exponent.evaluate(unknowns));
        }
    }
}
