/*
 * Expression node for a logarithm with any base, using the change-of-base rule ln(x)/ln(b); a
 * value of 8 with base 2 gives 3.
 */
using System;
using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class Logarithm : Expression
    {
        private Expression exp1, logbase;

        //logbase: exp1
        public Logarithm(Expression exp1, Expression logbase)
        {
            this.exp1 = exp1;
            this.logbase = logbase;
        }

        public override double evaluate(Dictionary<char, double> unknowns)
        {
            return Math.Log(exp1.evaluate(unknowns))/Math.Log(logbase.evaluate(unknowns));
        }
    }
}
