using System;
using System.Globalization;
using System.Text.RegularExpressions;
using abstractsyntaxtree;

/// <summary>
/// Reads a function of x as the calculator types it and builds a tree of the abstractsyntaxtree
/// nodes. Precedence: ^ (right to left), then unary minus, then * / mod, then + -. The angle unit
/// and the log base are the player's settings in the game manager.
/// </summary>
public class ExpressionParser
{
    private static readonly Regex number = new Regex(@"\G(\d+\.?\d*|\.\d+)(E[+-]?\d+)?");
    private static readonly Regex word = new Regex(@"\G[A-Za-z]+");
    // Names are matched at the start of the remaining text, so "xmod3" reads as x mod 3.
    private static readonly string[] functions = { "asin", "acos", "atan", "sin", "cos", "tan", "sqrt", "abs", "log", "floor", "ceil", "round" };
    private static readonly string[] constants = { "pi", "x", "e", "g", "NaN", "Infinity" };

    private string text;
    private int pos;
    private bool radians;
    private float logbase;

    private ExpressionParser(string text)
    {
        NewAndBetterGameManager gm = NewAndBetterGameManager.getGameManager();
        this.text = text;
        radians = gm.usingRadians();
        logbase = gm.getLogbase();
    }

    /// <summary>
    /// Throws InvalidExpressionException, saying what is wrong, for anything it cannot read.
    /// </summary>
    public static Expression parse(string text)
    {
        ExpressionParser parser = new ExpressionParser(text ?? string.Empty);
        Expression e = parser.sum();
        parser.skip();
        if (parser.pos < parser.text.Length)
        {
            throw new InvalidExpressionException("Unexpected '" + parser.text[parser.pos] + "' at position " + (parser.pos + 1));
        }
        return e;
    }

    private void skip()
    {
        while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
    }

    private bool take(string token)
    {
        skip();
        if (string.CompareOrdinal(text, pos, token, 0, token.Length) != 0) return false;
        pos += token.Length;
        return true;
    }

    // sum := product (('+' | '-') product)*
    private Expression sum()
    {
        Expression e = product();
        while (true)
        {
            if (take("+")) e = new Addition(e, product());
            else if (take("-")) e = new Addition(e, new Subtraction(product()));
            else return e;
        }
    }

    // product := unary (('*' | '/' | 'mod') unary)*; a / b is a * b^-1.
    private Expression product()
    {
        Expression e = unary();
        while (true)
        {
            if (take("*")) e = new Multiplication(e, unary());
            else if (take("/")) e = new Multiplication(e, new Power(unary(), new Number("-1")));
            else if (take("mod")) e = new Modulo(e, unary());
            else return e;
        }
    }

    // unary := '-' unary | power
    private Expression unary()
    {
        return take("-") ? new Subtraction(unary()) : power();
    }

    // power := atom ('^' unary)?, so 2^3^2 is 2^9 and -x^2 is -(x^2).
    private Expression power()
    {
        Expression e = atom();
        return take("^") ? new Power(e, unary()) : e;
    }

    private Expression atom()
    {
        skip();
        if (pos >= text.Length) throw new InvalidExpressionException("The expression ends where an operand is expected");
        Match m = number.Match(text, pos);
        if (m.Success)
        {
            pos += m.Length;
            return new Number(m.Value);
        }
        if (take("("))
        {
            Expression inner = sum();
            if (!take(")")) throw new InvalidExpressionException("Missing ')'");
            return inner;
        }
        foreach (string name in constants)
        {
            if (take(name)) return constant(name);
        }
        foreach (string name in functions)
        {
            if (!take(name)) continue;
            if (!take("(")) throw new InvalidExpressionException("'" + name + "' needs '('");
            Expression argument = sum();
            if (!take(")")) throw new InvalidExpressionException("Missing ')' after " + name + "(");
            return function(name, argument);
        }
        m = word.Match(text, pos);
        throw new InvalidExpressionException(m.Success ? "Unknown name '" + m.Value + "'" : "Unexpected '" + text[pos] + "' at position " + (pos + 1));
    }

    private Expression constant(string name)
    {
        switch (name)
        {
            case "pi": return new Pi();
            case "x": return new Unknown("x");
            case "e": return new Number(Math.E.ToString("R", CultureInfo.InvariantCulture));
            case "g": return new Gravity();
            default: return new Number(name);
        }
    }

    // cos, ceil and abs are built from the other nodes: cos a = sin(a + a quarter turn),
    // ceil a = -floor(-a), abs a = sqrt(a^2).
    private Expression function(string name, Expression a)
    {
        switch (name)
        {
            case "asin": return new ArcSinus(a, radians);
            case "acos": return new ArcCosinus(a, radians);
            case "atan": return new ArcTangent(a, radians);
            case "sin": return new Sinus(a, radians);
            case "cos": return new Sinus(new Addition(a, radians ? new Multiplication(new Pi(), new Number("0.5")) : (Expression)new Number("90")), radians);
            case "tan": return new Tangent(a, radians);
            case "sqrt": return new Root(a, new Number("2"));
            case "abs": return new Root(new Power(a, new Number("2")), new Number("2"));
            case "log": return new Logarithm(a, new Number(logbase.ToString("R", CultureInfo.InvariantCulture)));
            case "floor": return new Floor(a);
            case "ceil": return new Subtraction(new Floor(new Subtraction(a)));
            default: return new Round(a);
        }
    }
}
