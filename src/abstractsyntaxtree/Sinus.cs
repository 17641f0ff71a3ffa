/*
 * Expression node for the sine of its child. When useRadians is false, the value is taken as
 * degrees and multiplied by π/180 first, so 90 gives 1.
 */
using System;
using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class Sinus : Expression
    {
        private Expression exp1;
        private bool useRadians;
        public Sinus(Expression exp1, bool useRadians = true)
        {
            this.exp1 = exp1;
            this.useRadians = useRadians;
        }

        public override double evaluate(Dictionary<char, double> unknowns)
        {
            if (useRadians) {
                return Math.Sin(exp1.evaluate(unknowns));
            }
            else
            {
                return Math.Sin(exp1.evaluate(unknowns) * Math.PI / 180);
            }
        }
    }
}
