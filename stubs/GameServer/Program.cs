// Stands in for the game's web server (not rebuilt): the four pages Web.cs posts to, accounts kept in memory.
using System.Globalization;
using System.Text;
using System.Text.Json;

string photos = Environment.GetEnvironmentVariable("GAME_SERVER_PHOTOS");
if (string.IsNullOrEmpty(photos)) photos = Path.Combine(Directory.GetCurrentDirectory(), "photos");
var app = GameServerHost.Start(args, photos);
Console.WriteLine($"Game server stand-in on {string.Join(", ", app.Urls)}; photos in {Path.GetFullPath(photos)}");
await app.WaitForShutdownAsync();

/// <summary>Builds and starts (without blocking) the server stand-in; stop it with StopAsync or DisposeAsync.</summary>
public static class GameServerHost
{
    private class Account
    {
        public int Id;
        public string Password;
        public float X, Y, Z;
        public readonly Dictionary<string, string> Fields = new();
    }

    public static WebApplication Start(string url, string photosFolder) => Start(new[] { "--urls", url }, photosFolder);

    /// <summary>On the address the command line's --urls gives, else http://127.0.0.1:5080.</summary>
    internal static WebApplication Start(string[] args, string photosFolder)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls("http://127.0.0.1:5080");
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        Directory.CreateDirectory(photosFolder);
        var accounts = new Dictionary<string, Account>();

        Page(app, "/UnityRegister.php", f =>
        {
            string user = f["register_user"].ToString();
            lock (accounts)
            {
                if (user.Trim() == "") return "error;Please enter a username";
                if (accounts.ContainsKey(user)) return "error;Username is already taken";
                accounts[user] = new Account { Id = accounts.Count + 1, Password = f["register_pass"].ToString(),
                    X = Num(f["posX"]), Y = Num(f["posY"]), Z = Num(f["posZ"]) };
                return "success;Account created, you can log in now";
            }
        });

        Page(app, "/UnityLogin.php", f =>
        {
            lock (accounts)
            {
                if (!accounts.TryGetValue(f["login_user"].ToString(), out var a)) return "error;Unknown username";
                if (a.Password != f["login_pass"].ToString()) return "error;Wrong password";
                var reply = new StringBuilder($"success;userId:{a.Id};posX:{Inv(a.X)};posY:{Inv(a.Y)};posZ:{Inv(a.Z)}");
                foreach (var kv in a.Fields) reply.Append(';').Append(kv.Key).Append(':').Append(kv.Value);
                return reply.ToString();
            }
        });

        Page(app, "/UnitySave.php", f =>
        {
            lock (accounts)
            {
                var a = int.TryParse(f["user_id"], out int id) ? accounts.Values.FirstOrDefault(x => x.Id == id) : null;
                if (a == null) return "error;Unknown user";
                foreach (var kv in f)
                {
                    if (kv.Key == "user_id") continue;
                    else if (kv.Key == "posX") a.X = Num(kv.Value);
                    else if (kv.Key == "posY") a.Y = Num(kv.Value);
                    else if (kv.Key == "posZ") a.Z = Num(kv.Value);
                    else a.Fields[kv.Key] = kv.Value.ToString();
                }
                return "success;Saved";
            }
        });

        Page(app, "/UnityPhotoUpload.php", f =>
        {
            var file = f.Files["photoUpload"];
            if (file == null) return "error;No photo in the upload";
            string name = Path.GetFileName(file.FileName);
            if (name == "") name = "photo.png";
            using (var stream = File.Create(Path.Combine(photosFolder, name))) file.CopyTo(stream);
            var info = f.ToDictionary(kv => kv.Key, kv => kv.Value.ToString());
            File.WriteAllText(Path.Combine(photosFolder, name + ".json"), JsonSerializer.Serialize(info));
            return "success;Photo uploaded";
        });

        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    private static void Page(WebApplication app, string path, Func<IFormCollection, string> answer) =>
        app.MapPost(path, async c =>
        {
            string reply = c.Request.HasFormContentType ? answer(await c.Request.ReadFormAsync()) : "error;Expected a form";
            c.Response.ContentType = "text/plain; charset=utf-8";
            await c.Response.WriteAsync(reply);
        });

    private static float Num(string s) =>
        float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f;

    private static string Inv(float v) => v.ToString(CultureInfo.InvariantCulture);
}
