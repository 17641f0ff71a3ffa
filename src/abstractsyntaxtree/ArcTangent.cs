/*
 * Evaluates the inverse tangent of the argument's value. It answers in radians, or in degrees when
 * the parser passes the player's degree setting.
 */
using System;
using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class ArcTangent : Expression
    {
        private Expression exp1;
        private bool useRadians;
        public ArcTangent(Expression exp1, bool useRadians = true)
        {
            this.exp1 = exp1;
            this.useRadians = useRadians;
        }

        /// <summary>
        /// The inverse tangent. The degree branch converts the angle back, so 1 gives 45.
        /// </summary>
        public override double evaluate(Dictionary<char, double> unknowns)
        {
            if (useRadians)
            {
                return Math.Atan(exp1.evaluate(unknowns));
            }
            else
            {
                // Math.Atan accepts any number and stays strictly between -pi/2 and pi/2, so
                // degrees stay within -90 to 90. For example, 1.732 gives about 60.
                return Math.Atan(exp1.evaluate(unknowns)) * 180 / Math.PI;
            }
        }
    }
}
