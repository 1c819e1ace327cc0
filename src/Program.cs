using Microsoft.AspNetCore.Builder;

class Program
{
    static void Main(string[] args)
    {
        // Minimal host with a single root endpoint that returns a fixed greeting.
        var builder = WebApplication.CreateBuilder(args);
        var app = builder.Build();

        app.MapGet("/", () => "Hello World!");

        app.Run();
    }
}
