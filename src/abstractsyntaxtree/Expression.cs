using System.Collections.Generic;

namespace abstractsyntaxtree
{
    /// <summary>
    /// A node of a parsed function. Evaluating reads the values of the unknowns by their letter.
    /// </summary>
    public abstract class Expression
    {
        public abstract double evaluate(Dictionary<char, double> unknowns);
    }
}
