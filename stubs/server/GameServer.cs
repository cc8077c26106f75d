// Stand-in for the game's servers: game-server.example/dr2/ (version, login, registration) and
// levels.example/dr2/ + levels.example/api/ (community level list, level and picture downloads,
// level name check, uploads, removal). The game reaches it as an HTTP proxy on 127.0.0.1, so every
// request is answered by its path whatever the host.
//
// Data folder layout:
//   <data>/accounts.json   {"<name>": {"pass": "...", "mail": "..."}, ...}
//   <data>/levels.json     [{"name": "...", "user": "...", "date": <increasing number>}, ...]
//   <data>/levels/<name>   the level's bytes;  <data>/levels/<name>.jpg  its picture
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServerStandIn
{
    public class Account { public string pass { get; set; } public string mail { get; set; } }
    public class LevelEntry { public string name { get; set; } public string user { get; set; } public long date { get; set; } }

    public static class GameServer
    {
        static readonly object Gate = new object();
        static readonly JsonSerializerOptions Indented = new JsonSerializerOptions { WriteIndented = true };

        public static void Main(string[] args)
        {
            int port = 8080, version = 16;
            string data = "./server-data";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--version") version = int.Parse(args[i + 1]);
            }
            var app = Start(port, data, version);
            Console.WriteLine($"Game server stand-in on http://127.0.0.1:{port}, data in {Path.GetFullPath(data)}");
            app.WaitForShutdown();
        }

        public static WebApplication Start(int port, string dataDir, int version = 16)
        {
            string levelsDir = Path.Combine(dataDir, "levels");
            Directory.CreateDirectory(levelsDir);
            string accountsFile = Path.Combine(dataDir, "accounts.json");
            string indexFile = Path.Combine(dataDir, "levels.json");

            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            var app = builder.Build();

            // --- game-server.example/dr2/ ---
            app.MapGet("/dr2/getv.php", () => Text(version.ToString()));

            app.MapGet("/dr2/login.php", (HttpRequest r) =>
            {
                lock (Gate)
                {
                    var accounts = Load<Dictionary<string, Account>>(accountsFile);
                    bool ok = accounts.TryGetValue(Q(r, "n"), out var a) && a.pass == Q(r, "p");
                    return Text(ok ? "true" : "false");
                }
            });

            app.MapGet("/dr2/nick_r.php", (HttpRequest r) =>
            {
                lock (Gate)
                {
                    var accounts = Load<Dictionary<string, Account>>(accountsFile);
                    string name = Q(r, "n");
                    if (accounts.ContainsKey(name)) return Text("true");
                    accounts[name] = new Account { pass = Q(r, "p"), mail = Q(r, "m") };
                    Save(accountsFile, accounts);
                    return Text("false");
                }
            });

            // --- levels.example/dr2/ ---
            app.MapGet("/dr2/get_lev_data_mob.php", (HttpRequest r) =>
            {
                int.TryParse(Q(r, "s"), out int offset);
                List<LevelEntry> listed;
                lock (Gate)
                    listed = Load<List<LevelEntry>>(indexFile)
                        .Where(e => File.Exists(Path.Combine(levelsDir, e.name)))
                        .OrderByDescending(e => e.date).ToList();
                var page = listed.Skip(Math.Max(0, offset)).Take(24).Select(e => new { e.name, e.user });
                return Results.Json(new { n = listed.Count.ToString(), par = page });
            });

            app.MapGet("/dr2/lev/{name}", (string name) => FileOr404(Path.Combine(levelsDir, Path.GetFileName(name))));

            app.MapGet("/dr2/lev_im/{file}", (string file) =>
                file.EndsWith(".jpg") ? FileOr404(Path.Combine(levelsDir, Path.GetFileName(file))) : Results.NotFound());

            // --- levels.example/api/ ---
            app.MapGet("/api/new_lev.php", (HttpRequest r) =>
            {
                lock (Gate)
                {
                    var index = Load<List<LevelEntry>>(indexFile);
                    string name = Q(r, "l");
                    if (index.Any(e => e.name == name)) return Text("true");
                    long date = index.Count == 0 ? 1 : index.Max(e => e.date) + 1;
                    index.Add(new LevelEntry { name = name, user = Q(r, "n"), date = date });
                    Save(indexFile, index);
                    return Text("false");
                }
            });

            app.MapPost("/api/upload_lev.php", (HttpRequest r) => Upload(r, levelsDir));
            app.MapPost("/api/upload_img.php", (HttpRequest r) => Upload(r, levelsDir));

            // Removal (the scripts name no URL): del_lev.php?l=<level>&n=<user>, only by the level's author.
            app.MapGet("/api/del_lev.php", (HttpRequest r) =>
            {
                lock (Gate)
                {
                    var index = Load<List<LevelEntry>>(indexFile);
                    string name = Q(r, "l");
                    var entry = index.FirstOrDefault(e => e.name == name && e.user == Q(r, "n"));
                    if (entry == null) return Text("false");
                    index.Remove(entry);
                    Save(indexFile, index);
                    File.Delete(Path.Combine(levelsDir, Path.GetFileName(name)));
                    File.Delete(Path.Combine(levelsDir, Path.GetFileName(name) + ".jpg"));
                    return Text("true");
                }
            });

            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        static async Task<IResult> Upload(HttpRequest r, string levelsDir)
        {
            var form = await r.ReadFormAsync();
            var file = form.Files["theFile"];
            if (file == null) return Text("false");
            using var ms = new MemoryStream();
            await file.CopyToAsync(ms);
            lock (Gate) File.WriteAllBytes(Path.Combine(levelsDir, Path.GetFileName(file.FileName)), ms.ToArray());
            return Text("true");
        }

        static string Q(HttpRequest r, string key) => r.Query[key].ToString();

        static IResult Text(string s) => Results.Text(s, "text/plain");

        static IResult FileOr404(string path)
        {
            byte[] bytes;
            lock (Gate) bytes = File.Exists(path) ? File.ReadAllBytes(path) : null;
            return bytes == null ? Results.NotFound() : Results.Bytes(bytes, "application/octet-stream");
        }

        static T Load<T>(string path) where T : new() =>
            File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path)) ?? new T() : new T();

        static void Save<T>(string path, T value) => File.WriteAllText(path, JsonSerializer.Serialize(value, Indented));
    }
}
