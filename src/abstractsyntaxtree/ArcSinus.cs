/*
 * Evaluates the inverse sine of the argument's value. It answers in radians, or in degrees when
 * the parser passes the player's degree setting.
 */
using System;
using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class ArcSinus : Expression
    {
        private Expression exp1;
        private bool useRadians;
        public ArcSinus(Expression exp1, bool useRadians = true)
        {
            this.exp1 = exp1;
            this.useRadians = useRadians;
        }

        /// <summary>
        /// The inverse sine. The degree branch converts the angle back, so 1 gives 90.
        /// </summary>
        public override double evaluate(Dictionary<char, double> unknowns)
        {
            if (useRadians)
            {
                return Math.Asin(exp1.evaluate(unknowns));
            }
            else
            {
                // Math.Asin returns radians between -pi/2 and pi/2, so 0.5 gives about 0.524,
                // which is 30 degrees. A value outside -1 to 1 gives NaN.
                return Math.Asin(exp1.evaluate(unknowns)) * 180 / Math.PI;
            }
        }
    }
}
