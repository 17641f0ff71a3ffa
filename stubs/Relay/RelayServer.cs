// Stand-in for the relay (relay.example:8000) and the maths service behind it. /relay?url=QUERY
// answers the service's queryresult for the QUERY's input: a value table for
// "table[f,{x,a,b,dx}]", an Input and a Plot pod for "f from x = a to b, y = c to d", and
// success="false" for an input it cannot read. /makepng?url=IMAGE draws the curve that IMAGE
// names as a PNG. The functions are evaluated by info.lundin.math, not by the game's parser.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class RelayServer
{
    static readonly Regex table = new Regex(@"^table\[(.+),\{x,([^,]+),([^,]+),([^,]+)\}\]$");
    static readonly Regex plot = new Regex(@"^(.+) from x = (\S+) to (\S+), y = (\S+) to (\S+)$");

    // dotnet run --project stubs/Relay [-- URL], by default http://127.0.0.1:8000
    public static void Main(string[] args) => Build(args.Length > 0 ? args[0] : "http://127.0.0.1:8000").Run();

    public static WebApplication Start(string url)
    {
        WebApplication app = Build(url);
        app.StartAsync().Wait();
        return app;
    }

    static WebApplication Build(string url)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();
        app.Urls.Add(url);
        app.MapGet("/relay", (string url, HttpRequest request) => Results.Content(Query(Input(url), request.Scheme + "://" + request.Host), "text/xml"));
        app.MapGet("/makepng", (string url) =>
        {
            var q = HttpUtility.ParseQueryString(new Uri(url).Query);
            try
            {
                return Results.Bytes(Png(q["f"], Number(q["x0"]), Number(q["x1"]), Number(q["y0"]), Number(q["y1"])), "image/png");
            }
            catch (Exception)
            {
                return Results.BadRequest();
            }
        });
        return app;
    }

    static string Input(string queryUrl) => HttpUtility.ParseQueryString(new Uri(queryUrl).Query)["input"] ?? string.Empty;

    static double Number(string s) => double.Parse(s, CultureInfo.InvariantCulture);

    static string Text(double v) => double.IsFinite(v) ? v.ToString("0.######", CultureInfo.InvariantCulture) : "Indeterminate";

    public static double Evaluate(string f, double x)
    {
        var parser = new info.lundin.math.ExpressionParser();
        parser.Values.Add("x", x);
        parser.Values.Add("e", Math.E);
        return parser.Parse(f.Replace("mod", "%"));
    }

    static string Query(string input, string self)
    {
        try
        {
            Match m = table.Match(input);
            if (m.Success)
            {
                double a = Number(m.Groups[2].Value), b = Number(m.Groups[3].Value), dx = Number(m.Groups[4].Value);
                List<string> values = new List<string>();
                for (int i = 0; a + i * dx <= b + 1e-9; i++) values.Add(Text(Evaluate(m.Groups[1].Value, a + i * dx)));
                return "<queryresult success=\"true\"><pod id=\"Input\"><subpod><plaintext>" + SecurityElement.Escape(input)
                    + "</plaintext></subpod></pod><pod id=\"Result\"><subpod><plaintext>{" + string.Join(", ", values) + "}</plaintext></subpod></pod></queryresult>";
            }
            m = plot.Match(input);
            if (m.Success)
            {
                string f = m.Groups[1].Value;
                Png(f, Number(m.Groups[2].Value), Number(m.Groups[3].Value), Number(m.Groups[4].Value), Number(m.Groups[5].Value));
                string src = SecurityElement.Escape(self + "/image?f=" + Uri.EscapeDataString(f) + "&x0=" + m.Groups[2].Value + "&x1=" + m.Groups[3].Value + "&y0=" + m.Groups[4].Value + "&y1=" + m.Groups[5].Value);
                return "<queryresult success=\"true\"><pod id=\"Input\"><subpod><img alt=\"" + SecurityElement.Escape(f) + "\" src=\"" + src
                    + "\"/></subpod></pod><pod id=\"Plot\"><subpod><img alt=\"plot\" src=\"" + src + "\"/></subpod></pod></queryresult>";
            }
        }
        catch (Exception)
        {
        }
        return "<queryresult success=\"false\"/>";
    }

    // A white 300 x 200 picture with the curve of f in blue over the given ranges.
    static byte[] Png(string f, double x0, double x1, double y0, double y1)
    {
        const int w = 300, h = 200;
        byte[] rgb = Enumerable.Repeat((byte)255, w * h * 3).ToArray();
        for (int px = 0; px < w; px++)
        {
            double y = Evaluate(f, x0 + (x1 - x0) * px / w);
            int py = (int)Math.Round((h - 1) * (y1 - y) / (y1 - y0));
            if (double.IsFinite(y) && py >= 0 && py < h) rgb[(py * w + px) * 3] = rgb[(py * w + px) * 3 + 1] = 0;
        }
        MemoryStream raw = new MemoryStream();
        using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            for (int row = 0; row < h; row++)
            {
                z.WriteByte(0);
                z.Write(rgb, row * w * 3, w * 3);
            }
        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", BigEndian(w).Concat(BigEndian(h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
        Chunk(png, "IDAT", raw.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

    static void Chunk(Stream s, string type, byte[] data)
    {
        byte[] body = type.Select(c => (byte)c).Concat(data).ToArray();
        uint crc = 0xffffffff;
        foreach (byte b in body)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xedb88320 & (uint)-(int)(crc & 1));
        }
        s.Write(BigEndian(data.Length));
        s.Write(body);
        s.Write(BigEndian((int)~crc));
    }
}
