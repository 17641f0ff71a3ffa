/*
 * Expression node for the tangent of its child. It uses radians by default; when useRadians is
 * false, the value is converted from degrees by π/180, so 45 gives about 1.
 */
using System;
using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class Tangent : Expression
    {
        private Expression exp1;
        private bool useRadians;
        public Tangent(Expression exp1, bool useRadians = true)
        {
            this.exp1 = exp1;
            this.useRadians = useRadians;
        }

        public override double evaluate(Dictionary<char, double> unknowns)
        {
            if (useRadians)
            {
                return Math.Tan(exp1.evaluate(unknowns));
            }
            else
            {
                return Math.Tan(exp1.evaluate(unknowns) * Math.PI / 180);
            }
        }
    }
}
