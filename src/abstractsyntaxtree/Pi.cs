/*
 * Constant expression node that returns Math.PI whatever variable values are passed in.
 */
using System;
using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class Pi : Expression
    {
        public Pi()
        {

        }

        public override double evaluate(Dictionary<char, double> unknowns)
        {
            return Math.PI;
        }
    }
}
