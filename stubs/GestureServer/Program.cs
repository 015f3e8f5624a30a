// Stand-in for the gesture library web script that the menu and the gesture tool call: any GET
// answers the stored library text, a form POST with the field "library" stores it.
// Start: dotnet run --project stubs/GestureServer -- --urls http://127.0.0.1:8080 [--library FILE]
// The game reaches it as its HTTP proxy: http_proxy=http://127.0.0.1:8080
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class GestureServer
{
    public static void Main(string[] args)
    {
        Create(args).Run();
    }

    public static WebApplication Create(string[] args)
    {
        WebApplication app = WebApplication.CreateBuilder(args).Build();
        string file = app.Configuration["library"];
        string library = file == null ? string.Empty : File.ReadAllText(file);
        app.MapGet("/{**path}", () => library);
        app.MapPost("/{**path}", async (HttpRequest request) =>
        {
            library = (await request.ReadFormAsync())["library"].ToString();
            return "OK";
        });
        return app;
    }
}
