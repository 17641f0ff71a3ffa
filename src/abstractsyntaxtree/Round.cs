/*
 * Expression node that rounds its child with Math.Round; halves go to the even neighbour, so 2.5
 * gives 2.
 */
using System;
using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class Round : Expression
    {
        private Expression exp1;

        public Round(Expression exp1)
        {
            this.exp1 = exp1;
        }

        public override double evaluate(Dictionary<char, double> unknowns)
        {
            return Math.Round(exp1.evaluate(unknowns));
        }
    }
}
