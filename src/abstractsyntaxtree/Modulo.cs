using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class Modulo : Expression
    {
        private Expression exp1,exp2;

        public Modulo(Expression exp1, Expression exp2)
        {
            this.exp1 = exp1;
            this.exp2 = exp2;
        }

        /// <summary>
        /// C# % keeps the sign of the dividend. Adding a positive divisor lifts a negative remainder, so
        /// -7 mod 3 gives -1 + 3 = 2. A zero divisor gives NaN, which passes through.
        /// </summary>
        public override double evaluate(Dictionary<char, double> unknowns)
        {
            double div = exp2.evaluate(unknowns);
            double result = exp1.evaluate(unknowns) % div;
            if (result < 0 && div > 0)
            {
                result += div;
            }
            return result;
        }
    }
}
