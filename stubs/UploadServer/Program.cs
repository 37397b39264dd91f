// Stand-in for the upload service that Converter posts recordings to. It keeps each uploaded file
// in memory and answers with JSON that holds its "Url"; a GET of that address returns the same bytes.
// Requests reach it as a proxy: point HTTP_PROXY at the address it listens on.
using System.Collections.Concurrent;

UploadServer.Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080").WaitForShutdown();

public static class UploadServer {
	public static WebApplication Start(string url) {
		var files = new ConcurrentDictionary<string, byte[]>();
		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		app.Urls.Add(url);
		app.MapPost("/upload", async (HttpRequest request) => {
			IFormFile file = (await request.ReadFormAsync()).Files[0];
			var bytes = new MemoryStream();
			await file.CopyToAsync(bytes);
			string id = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
			files[id] = bytes.ToArray();
			return Results.Json(new Dictionary<string, string> { ["Url"] = $"{request.Scheme}://{request.Host}/files/{id}" });
		});
		app.MapGet("/files/{id}", (string id) => files.TryGetValue(id, out byte[] b) ? Results.Bytes(b, "audio/wav") : Results.NotFound());
		app.Start();
		return app;
	}
}
