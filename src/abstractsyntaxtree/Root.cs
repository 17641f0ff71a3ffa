/*
 * Expression node for the n-th root, computed as x^(1/n) with Math.Pow; 27 with n of 3 gives 3,
 * while a negative x gives NaN.
 */
using System;
using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class Root : Expression
    {
        private Expression exp1, nroot;
        //nroot-root for exp1 and nroot both variable
        public Root(Expression exp1, Expression nroot)
        {
            this.exp1 = exp1;
            this.nroot = nroot;
        }

        public override double evaluate(Dictionary<char, double> unknowns)
        {
            return Math.Pow(exp1.evaluate(unknowns), 1 / nroot.evaluate(unknowns));
        }
    }
}
