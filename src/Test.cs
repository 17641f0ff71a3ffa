/*
 * Console entry point: parses an expression from the first input line, binds x to the number on
 * the second line, and prints the result.
 */
using System;
using System.Collections.Generic;
using abstractsyntaxtree;

public class Test
{
	public Test ()
	{		
	}

	public static void Main(string[] args)
	{
        Expression exp = ExpressionParser.parse(Console.ReadLine());
        Dictionary<Char, double> vars = new Dictionary<char, double>();
        vars.Add('x', Double.Parse(Console.ReadLine()));
        Console.Write(exp.evaluate(vars));
    }
}
