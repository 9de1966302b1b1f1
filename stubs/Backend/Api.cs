// Part of the stand-in for the Syrovia backend: how an endpoint is mapped and answered. Every answer is HTTP 200 with
// a JSON array whose field names are the app's model property names (Syrovia.Models), written as declared.
using System;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Syrovia.Backend
{
    internal static class Api
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // Maps GET <path>; the answer is computed under the store's lock and written as JSON.
        public static void Get(WebApplication app, Store store, string path, Func<Query, object> answer)
        {
            app.MapGet(path, (HttpContext context) =>
            {
                object rows;
                lock (store)
                {
                    rows = answer(new Query(context.Request));
                }
                return Results.Content(JsonSerializer.Serialize(rows, Json), "application/json; charset=utf-8");
            });
        }

        public static object[] Rows(params object[] rows)
        {
            return rows;
        }

        public static object Result(string value)
        {
            return Rows(new { RESULT = value });
        }

        public static object Success()
        {
            return Rows(new { Success = "1" });
        }
    }

    // The query string as the app sends it: missing values read as "", numbers are parsed tolerantly.
    internal sealed class Query
    {
        private readonly HttpRequest request;

        public Query(HttpRequest request)
        {
            this.request = request;
        }

        public string this[string name] => request.Query[name].Count > 0 ? request.Query[name][0] ?? "" : "";

        public string Raw => request.QueryString.Value ?? "";

        public long? Long(string name)
        {
            return long.TryParse(this[name].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : null;
        }

        public int Int(string name, int otherwise)
        {
            return int.TryParse(this[name].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : otherwise;
        }

        // Latitude/longitude from double.ToString(): invariant, or with a decimal comma on a device in another culture.
        public double? Coordinate(string name)
        {
            var text = this[name].Trim();
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            {
                return value;
            }
            return double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : null;
        }
    }
}
