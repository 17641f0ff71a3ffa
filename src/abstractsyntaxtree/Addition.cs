using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class Addition : Expression
    {
        private Expression exp1, exp2;
        public Addition(Expression exp1, Expression exp2)
        {
            this.exp1 = exp1;
            this.exp2 = exp2;
        }

        /// <summary>
        /// A difference is an Addition with a one-operand Subtraction as its second operand.
        /// </summary>
        public override double evaluate(Dictionary<char, double> unknowns)
        {
            return exp1.evaluate(unknowns) + exp2.evaluate(unknowns);
        }
    }
}
