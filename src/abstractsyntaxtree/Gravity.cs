/*
 * Constant expression node that always evaluates to 0.981 and ignores the variable values passed
 * in.
 */
using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class Gravity : Expression
    {
        public Gravity()
        {

        }

        public override double evaluate(Dictionary<char, double> unknowns)
        {
            return 0.981;
        }
    }
}
