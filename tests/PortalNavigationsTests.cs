/*
 * Drives the navigation API end to end through WebApplicationFactory, each test on its own SQLite
 * file, with the caller fixed by default headers. The helpers send a request, assert its status
 * and parse the JSON body. The tests check creation, listing, update, delete, the code check,
 * cloning, and that another application sees none of application A's rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace BackEnd.Tests
{
    public class PortalNavigationsTests : IDisposable
    {
        private const string Url = "v1/portal/navigations";
        private const string UserId = "11111111-1111-1111-1111-111111111111";
        private const string AppA = "aaaaaaaa-aaaa-aaaa-aaaa-aaaaaaaaaaaa";
        private const string AppB = "bbbbbbbb-bbbb-bbbb-bbbb-bbbbbbbbbbbb";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh, empty database.
        /// </summary>
        private readonly string _database = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly WebApplicationFactory<Program> _factory;
        private readonly HttpClient _client;

        public PortalNavigationsTests()
        {
            // Points the app at that file; Pooling=False closes connections fully so Dispose can
            // delete it.
            _factory = new WebApplicationFactory<Program>().WithWebHostBuilder(
                builder => builder.UseSetting("ConnectionStrings:WidgetMng", $"Data Source={_database};Pooling=False"));
            _client = _factory.CreateClient();
            // The calling user belongs to application A; a request may name another application.
            _client.DefaultRequestHeaders.Add("X-User-Id", UserId);
            _client.DefaultRequestHeaders.Add("X-User-Application-Id", AppA);
        }

        public void Dispose()
        {
            _factory.Dispose();
            // The factory is disposed first, so the host lets go of the file before it is deleted.
            File.Delete(_database);
        }

        private async Task<JsonElement> Send(HttpMethod method, string url, object body = null, string appId = null, HttpStatusCode status = HttpStatusCode.OK)
        {
            var request = new HttpRequestMessage(method, url) { Content = body == null ? null : JsonContent.Create(body) };
            if (appId != null)
            {
                request.Headers.Add("X-Application-Id", appId);
            }
            var response = await _client.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            // The response text is the assertion message, so a failed status shows the server's
            // answer.
            Assert.True(status == response.StatusCode, text);
            return JsonDocument.Parse(text).RootElement;
        }

        private async Task<string> Create(string code, string name = "Menu", string type = "top", string url = Url)
        {
            var created = await Send(HttpMethod.Post, url, new { code, name, type });
            // Returns the new id from the wrapped data of the create answer.
            return created.GetProperty("data").GetProperty("id").GetString();
        }

        private async Task<JsonElement> Get(string path, string appId = null)
        {
            // Returns only data; for a missing or foreign id the tests expect a JSON null rather
            // than an error.
            return (await Send(HttpMethod.Get, $"{Url}/{path}", appId: appId)).GetProperty("data");
        }

        private async Task<string> List(string query = "", string appId = null)
        {
            var page = await Send(HttpMethod.Get, Url + query, appId: appId);
            // Reduces a page to its codes joined by commas, keeping the order visible in one
            // assertion.
            return string.Join(",", page.GetProperty("data").EnumerateArray().Select(x => x.GetProperty("code").GetString()));
        }

        [Fact]
        public async Task Root_Greets()
        {
            Assert.Equal("Hello World!", await _client.GetStringAsync("/"));
        }

        [Fact]
        public async Task CreateAndGet_StoreNavigationInCallersApplication()
        {
            // Created through the api/ prefixed route and read back through the plain one.
            var stored = await Get(await Create("main", url: "api/v1/portal/navigations"));

            Assert.Equal("main", stored.GetProperty("code").GetString());
            Assert.Equal(UserId, stored.GetProperty("createdByUserId").GetString());
        }

        [Fact]
        public async Task List_FiltersSortsAndPages()
        {
            await Create("top-2", "Beta", "top");
            await Create("top-1", "Alpha", "top");
            await Create("side-1", "Aardvark", "side");

            // The default order is by code: side-1, top-1, top-2. With "-1" searched, only top-1
            // and side-1 match, and descending name puts Alpha before Aardvark.
            Assert.Equal("side-1,top-1,top-2", await List());
            Assert.Equal("side-1", await List("?type=side"));
            Assert.Equal("top-1,side-1", await List("?fullTextSearch=-1&sort=-name"));
            Assert.Equal("top-2", await List("?filter={\"fullTextSearch\":\"Beta\"}"));
            // Descending code gives top-2, top-1, side-1, so page 2 of size 2 holds only side-1,
            // while totalCount stays 3.
            Assert.Equal("side-1", await List("?sort=-code&page=2&size=2"));
            Assert.Equal(3, (await Send(HttpMethod.Get, $"{Url}?page=2&size=2")).GetProperty("totalCount").GetInt32());

            // An unknown sort field and a filter that is not JSON are both expected as 400.
            await Send(HttpMethod.Get, $"{Url}?sort=nothing", status: HttpStatusCode.BadRequest);
            await Send(HttpMethod.Get, $"{Url}?filter=notjson", status: HttpStatusCode.BadRequest);
        }

        [Fact]
        public async Task Update_ReplacesFieldsAndClearsNulls()
        {
            var id = await Create("main");

            // The body leaves type out, and the stored type is expected to become null rather than
            // keep "top".
            await Send(HttpMethod.Put, $"{Url}/{id}", new { code = "main", name = "Renamed" });

            var stored = await Get(id);
            Assert.Equal("Renamed", stored.GetProperty("name").GetString());
            Assert.Equal(JsonValueKind.Null, stored.GetProperty("type").ValueKind);
        }

        [Fact]
        public async Task Delete_RemovesNavigation()
        {
            var id = await Create("main", "Main");

            var deleted = await Send(HttpMethod.Delete, $"{Url}/{id}");

            Assert.Equal("Main", deleted.GetProperty("name").GetString());
            Assert.Equal(JsonValueKind.Null, (await Get(id)).ValueKind);
        }

        [Fact]
        public async Task CodeCheck_IsFalseOnceUsedInItsApplicationOnly()
        {
            await Create("main");

            // A used code is unavailable only in its own application; an unused code, and the same
            // code under AppB, are available.
            Assert.False((await Get("main/is-available")).GetBoolean());
            Assert.True((await Get("other/is-available")).GetBoolean());
            Assert.True((await Get("main/is-available", AppB)).GetBoolean());
        }

        [Fact]
        public async Task Clone_AddsCopyUnderNewCodeAndLeavesSource()
        {
            var id = await Create("main", "Main");

            var copy = (await Send(HttpMethod.Post, $"{Url}/clone/{id}", new { code = "copy" })).GetProperty("data");

            Assert.Equal("copy", copy.GetProperty("code").GetString());
            Assert.Equal("Main", copy.GetProperty("name").GetString());
            // The source keeps its code, so a clone adds a record rather than changing the one it
            // was found from.
            Assert.Equal("main", (await Get(id)).GetProperty("code").GetString());
        }

        [Fact]
        public async Task OtherApplication_FindsListsChangesClonesAndDeletesNothing()
        {
            var id = await Create("main");

            // AppB names the target application while the user still belongs to A, and reads find
            // nothing there.
            Assert.Equal(JsonValueKind.Null, (await Get(id, AppB)).ValueKind);
            Assert.Equal("", await List(appId: AppB));
            // An id of another application is unknown here, as a new id is anywhere.
            var errors = new[]
            {
                await Send(HttpMethod.Put, $"{Url}/{id}", new { code = "x" }, AppB, HttpStatusCode.BadRequest),
                await Send(HttpMethod.Post, $"{Url}/clone/{id}", new { code = "x" }, AppB, HttpStatusCode.BadRequest),
                await Send(HttpMethod.Delete, $"{Url}/{id}", null, AppB, HttpStatusCode.BadRequest)
            };
            // Each write answers 400 with the same message as for an unknown id.
            Assert.All(errors, error => Assert.Equal("NavigationNotFound", error.GetProperty("message").GetString()));
            Assert.Equal("main", await List());
        }
    }
}
