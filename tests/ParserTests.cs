using System;
using System.Collections.Generic;
using System.IO;
using abstractsyntaxtree;
using UnityEngine;
using Xunit;

public class ParserTests
{
    public ParserTests() => Game.Fresh();

    static double Eval(string f, double x = 0) =>
        ExpressionParser.parse(f).evaluate(new Dictionary<char, double> { { 'x', x } });

    [Fact]
    public void ConsoleEvaluatorReadsTheFunctionAndX()
    {
        StringWriter output = new StringWriter();
        Console.SetIn(new StringReader("sin(pi/2)+2*x^2-10 mod 4\n3\n"));
        Console.SetOut(output);
        Test.Main(new string[0]);
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Equal("17", output.ToString());
    }

    [Theory]
    [InlineData("2+3*4", 0, 14)]
    [InlineData("10-4-3", 0, 3)]
    [InlineData("12/3/2", 0, 2)]
    [InlineData("2^3^2", 0, 512)]
    [InlineData("-x^2", 3, -9)]
    [InlineData("2^-1", 0, 0.5)]
    [InlineData("-2*-3", 0, 6)]
    [InlineData("(2+3)*4", 0, 20)]
    [InlineData("xmod4+7 mod 3*2", 6, 4)]
    [InlineData("(-7) mod (-3)", 0, -1)]
    [InlineData("1E-05*1E+05 + .5", 0, 1.5)]
    public void PrecedenceAndUnaryMinus(string f, double x, double expected) => Assert.Equal(expected, Eval(f, x), 9);

    [Theory]
    [InlineData("sqrt(16)+abs(-3)", 7)]
    [InlineData("ceil(1.2)+floor(-1.5)+round(2.6)", 3)]
    [InlineData("sin(pi/2)+cos(0)+tan(pi/4)", 3)]
    [InlineData("asin(1)+acos(1)+atan(1)", Math.PI * 3 / 4)]
    [InlineData("log(1000)", 3)]
    [InlineData("e+g", Math.E + 0.981)]
    [InlineData("NaN+Infinity", int.MaxValue)]
    public void FunctionsAndConstants(string f, double expected) => Assert.Equal(expected, Eval(f), 9);

    [Fact]
    public void DegreesAndLogBaseComeFromTheSettings()
    {
        NewAndBetterGameManager gm = NewAndBetterGameManager.getGameManager();
        PlayerPrefs.SetInt("radians", 0);
        PlayerPrefs.SetInt("logbase", 0);
        gm.reloadSettings();
        Assert.Equal(1, Eval("sin(90)"), 9);
        Assert.Equal(0, Eval("cos(90)"), 9);
        Assert.Equal(45, Eval("atan(1)"), 9);
        Assert.Equal(4.605, Eval("log(100)"), 3);
    }

    [Theory]
    [InlineData("")]
    [InlineData("(x+")]
    [InlineData("(2")]
    [InlineData("2)")]
    [InlineData("2*")]
    [InlineData("foo(x)")]
    [InlineData("y")]
    [InlineData("sin x")]
    public void RefusesWhatItCannotRead(string f)
    {
        Assert.NotEmpty(Assert.Throws<InvalidExpressionException>(() => ExpressionParser.parse(f)).Message);
    }
}
