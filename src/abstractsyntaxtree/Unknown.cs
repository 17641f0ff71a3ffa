/*
 * Variable node whose name must be exactly one character; evaluation looks that character up in
 * the dictionary and throws KeyNotFoundException if it is missing.
 */
using System;
using System.Collections.Generic;

namespace abstractsyntaxtree
{
    public class Unknown : Expression
    {
        private char unknown;

        public Unknown(string unknown)
        {
            this.unknown = Char.Parse(unknown);
        }

        public override double evaluate(Dictionary<char, double> unknowns)
        {
            return unknowns[unknown];
        }
    }
}
