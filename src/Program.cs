using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.WidgetMng.Business;
using GALREVAN.WidgetMng.Entities;

class Program
{
    static void Main(string[] args)
    {
        // Host with a root endpoint that returns a fixed greeting, and the versioned API controllers
        // on the SQLite database that the "WidgetMng" connection string names.
        var builder = WebApplication.CreateBuilder(args);
        builder.Services.AddControllers();
        builder.Services.AddApiVersioning();
        builder.Services.AddDbContext<WidgetMngDbContext>(options => options.UseSqlite(builder.Configuration.GetConnectionString("WidgetMng")));
        builder.Services.AddSingleton<IHttpRequestHelper, HttpRequestHelper>();
        builder.Services.AddScoped<IPortalNavigationService, PortalNavigationService>();
        var app = builder.Build();

        using (var scope = app.Services.CreateScope())
        {
            scope.ServiceProvider.GetRequiredService<WidgetMngDbContext>().Database.EnsureCreated();
        }

        app.MapGet("/", () => "Hello World!");
        app.MapControllers();

        app.Run();
    }
}
