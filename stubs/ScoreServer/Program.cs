// A stand-in for the game's score server (its PHP scripts and database can't be had): data in memory,
// every answer computed from what it was sent.
// Start:  dotnet run --project stubs/ScoreServer -- --urls http://127.0.0.1:5080   (the default URL)
// Clients reach it through the proxy setting: http_proxy=http://127.0.0.1:5080
// In-process: var app = ScoreServer.Build("http://127.0.0.1:0"); await app.StartAsync(); app.Urls has the address.
// The script is the URL path's last segment (any prefix), on GET or POST; fields come from the query
// string and the urlencoded form. Protocol, one line a script:
//   addscore.php          name score(mm:ss:ff) track kills deaths currency_earned hash -> stores it; "Stored"
//   display{N}.php        (N 0-3) names of track N's results, lowest time first, one a line
//   display{N}Time.php    (N 0-3) times of the same results, same order
//   redundantAddScore.php name gameID gameTime track kills deaths currency_earned level hash -> "Stored"
//   RegisterUser.php      name password email currency|tables hash -> new name: "Registration Complete";
//                         right password: "Logged In" ("Already Used" if tables sent); else "Incorrect Password"
//   createUpgrade.php, addUpgrade.php  userName upgradeName level hash -> stores the level; "Stored"
//   getUpgrade.php        name upgradeName -> the stored level, "0" when none
//   SendHighScores.php    table name score password email updating hash -> keeps the better score; "Accepted"
//   GetHighScores.php     table scope limit -> "name:score" highest first, at most limit, joined by '@'
//   GetUserScore.php      name table -> "name:rank:score" (rank 1 = best) or "Not Found"
//   ResetHighScores.php   table mode count min max -> Reset: Player1..count scored at random in [min, max],
//                         "Table Reset"; Delete: empties it, "Table Deleted"
//   DatabaseTools.php     mode table password -> 0: creates the table(s), "Created"; 1: deletes entries
//                         scored below password, 2: older than password (year/month/day); "Deleted"
//   any other script      404
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Fields = System.Collections.Generic.Dictionary<string, string>;
using Table = System.Collections.Generic.Dictionary<string, Entry>;

record Entry(int Score, DateTime Date);

public class ScoreServer
{
    readonly object gate = new();
    readonly List<Fields> races = new(), redundantRaces = new();
    readonly Dictionary<string, Fields> users = new();
    readonly Dictionary<(string, string), string> upgrades = new();
    readonly Dictionary<string, Table> tables = new();

    public static void Main(string[] args)
    {
        WebApplication app = Build(args);
        app.Start();
        Console.WriteLine("Score server stand-in listening on " + string.Join(", ", app.Urls));
        app.WaitForShutdown();
    }

    /// <summary>Builds, not started, a server with no data listening on url (port 0: any free port).</summary>
    public static WebApplication Build(string url) => Build(new[] { "--urls", url });

    static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args, ApplicationName = typeof(ScoreServer).Assembly.GetName().Name
        });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            builder.WebHost.UseUrls("http://127.0.0.1:5080");
        WebApplication app = builder.Build();
        app.Run(new ScoreServer().Handle);
        return app;
    }

    async Task Handle(HttpContext context)
    {
        HttpRequest request = context.Request;
        var fields = new Fields();
        var tableNames = new List<string>(request.Query["table"]);
        foreach (var field in request.Query)
            fields[field.Key] = field.Value.LastOrDefault() ?? "";
        if (request.HasFormContentType)
        {
            IFormCollection form = await request.ReadFormAsync();
            foreach (var field in form)
                fields[field.Key] = field.Value.LastOrDefault() ?? "";
            tableNames.AddRange(form["table"]);
        }
        string path = request.Path.Value ?? "";
        string answer;
        lock (gate)
            answer = Answer(path.Substring(path.LastIndexOf('/') + 1), fields, tableNames);
        if (answer == null)
        {
            context.Response.StatusCode = 404;
            return;
        }
        context.Response.ContentType = "text/plain; charset=utf-8";
        await context.Response.WriteAsync(answer);
    }

    string Answer(string script, Fields fields, List<string> tableNames)
    {
        string F(string key) => fields.GetValueOrDefault(key, "");

        Match display = Regex.Match(script, @"^display([0-3])(Time)?\.php$");
        if (display.Success)
        {
            var results = races.Where(r => r.GetValueOrDefault("track") == display.Groups[1].Value)
                               .OrderBy(r => r.GetValueOrDefault("score"), StringComparer.Ordinal);
            string shown = display.Groups[2].Success ? "score" : "name";
            return string.Join("\n", results.Select(r => r.GetValueOrDefault(shown)));
        }
        switch (script)
        {
            case "addscore.php":
                races.Add(fields);
                return "Stored";
            case "redundantAddScore.php":
                redundantRaces.Add(fields);
                return "Stored";
            case "RegisterUser.php":
                if (!users.TryGetValue(F("name"), out Fields user))
                {
                    users[F("name")] = fields;
                    return "Registration Complete";
                }
                if (user.GetValueOrDefault("password", "") != F("password"))
                    return "Incorrect Password";
                return fields.ContainsKey("tables") ? "Already Used" : "Logged In";
            case "createUpgrade.php":
            case "addUpgrade.php":
                upgrades[(F("userName"), F("upgradeName"))] = F("level");
                return "Stored";
            case "getUpgrade.php":
                return upgrades.GetValueOrDefault((F("name"), F("upgradeName")), "0");
            case "SendHighScores.php":
            {
                Table table = TableNamed(F("table"));
                if (!table.TryGetValue(F("name"), out Entry old) || Int(F("score")) > old.Score)
                    table[F("name")] = new Entry(Int(F("score")), DateTime.Now);
                return "Accepted";
            }
            case "GetHighScores.php":
            {
                var best = Ranked(F("table"));
                if (Int(F("limit")) > 0)
                    best = best.Take(Int(F("limit")));
                return string.Join("@", best.Select(e => e.Key + ":" + e.Value.Score));
            }
            case "GetUserScore.php":
            {
                var ranked = Ranked(F("table")).ToList();
                int index = ranked.FindIndex(e => e.Key == F("name"));
                return index < 0 ? "Not Found" : F("name") + ":" + (index + 1) + ":" + ranked[index].Value.Score;
            }
            case "ResetHighScores.php":
            {
                if (F("mode") != "Reset" && F("mode") != "Delete")
                    return "Unknown Mode";
                Table table = TableNamed(F("table"));
                table.Clear();
                if (F("mode") == "Delete")
                    return "Table Deleted";
                int min = Math.Min(Int(F("min")), Int(F("max"))), max = Math.Max(Int(F("min")), Int(F("max")));
                for (int i = 1; i <= Int(F("count")); i++)
                    table["Player" + i] = new Entry((int)Random.Shared.NextInt64(min, max + 1L), DateTime.Now);
                return "Table Reset";
            }
            case "DatabaseTools.php":
            {
                if (F("mode") == "0")
                {
                    tableNames.ForEach(name => TableNamed(name));
                    return tableNames.Count > 0 ? "Created" : "No Table";
                }
                if (!tables.TryGetValue(F("table"), out Table table))
                    return "No Such Table";
                Func<Entry, bool> doomed;
                if (F("mode") == "1")
                    doomed = e => e.Score < Int(F("password"));
                else if (F("mode") == "2" && DateTime.TryParseExact(F("password"), "yyyy/M/d",
                             CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                    doomed = e => e.Date < date;
                else
                    return "Bad Request";
                foreach (string name in table.Where(e => doomed(e.Value)).Select(e => e.Key).ToList())
                    table.Remove(name);
                return "Deleted";
            }
            default:
                return null;
        }
    }

    Table TableNamed(string name)
    {
        if (!tables.TryGetValue(name, out Table table))
            tables[name] = table = new();
        return table;
    }

    IEnumerable<KeyValuePair<string, Entry>> Ranked(string name)
    {
        return tables.GetValueOrDefault(name, new()).OrderByDescending(e => e.Value.Score)
            .ThenBy(e => e.Value.Date).ThenBy(e => e.Key, StringComparer.Ordinal);
    }

    static int Int(string text) =>
        int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) ? number : 0;
}
