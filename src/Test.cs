using System;
using System.Collections.Generic;
using abstractsyntaxtree;

public class Test
{
	public Test ()
	{		
	}

	/// <summary>
	/// Reads the expression on one line and the value of 'x' on the next. Only 'x' is bound, so any
	/// other variable throws KeyNotFoundException. This Double.Parse uses the current culture,
	/// unlike Number.
	/// </summary>
	public static void Main(string[] args)
	{
        Expression t = ExpressionParser.parse(Console.ReadLine());
        Dictionary<Char, double> abc = new Dictionary<char, double>();
        abc.Add('x', Double.Parse(Console.ReadLine()));
        Console.Write(t.evaluate(abc));
    }
}
