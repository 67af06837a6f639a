// Stand-in for the game's highscore server: keeps the global highscores and counts the games ended,
// in memory, checking each call's hash against the key that the game shares with it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class HighscoreServer
{
    // The game's Statistics.SecretKey.
    private const string SecretKey = "YOUR_SECRET_KEY";

    public static void Main(string[] args)
    {
        Build(args).Run();
    }

    public static WebApplication Build(string[] args)
    {
        List<KeyValuePair<string, int>> highscores = new List<KeyValuePair<string, int>>();
        int gamesEnded = 0;
        WebApplication app = WebApplication.CreateBuilder(args).Build();
        app.MapGet("/api/highscore/list", () =>
        {
            lock (highscores)
            {
                return string.Join(",", highscores.OrderByDescending(h => h.Value).Select(h => h.Key + "," + h.Value));
            }
        });
        app.MapPost("/api/highscore/add", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            string name = form["name"];
            string score = form["score"];
            int value;
            if (!IsSigned(name + score, form["hash"]))
                return Results.Text("wrong hash", statusCode: 400);
            if (!int.TryParse(score, out value))
                return Results.Text("score is not a number", statusCode: 400);
            lock (highscores)
            {
                highscores.Add(new KeyValuePair<string, int>(name, value));
            }
            return Results.Text("done");
        });
        app.MapPost("/api/game/ended", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            if (!IsSigned(form["score"], form["hash"]))
                return Results.Text("wrong hash", statusCode: 400);
            Console.WriteLine("games ended: " + Interlocked.Increment(ref gamesEnded));
            return Results.Text("done");
        });
        return app;
    }

    private static bool IsSigned(string text, string hash)
    {
        return hash == Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text + SecretKey)));
    }
}
