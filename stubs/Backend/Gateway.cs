// Stand-in for the easywaysms SMS gateway (https://login.easywaysms.com/app/smsapi/index.php, reached through the
// CONNECT tunnel of Front.cs): each message goes to the outbox instead of a phone. Any key and sender id are taken.
// The outbox (SMS and the e-mails of /items/sendemail) is read by the text screen and the tests:
//   GET /__outbox?after=<n>  ->  [{"n":1,"kind":"sms","to":"9876543210","subject":"","text":"Dear User, ..."}, ...]
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Syrovia.Backend
{
    internal static class Gateway
    {
        public static void Map(WebApplication app, Store store)
        {
            // The app does not escape msg (only .NET's encoding of spaces), so it is read raw: all that follows "msg=".
            app.MapGet("/app/smsapi/index.php", (HttpContext context) =>
            {
                var raw = context.Request.QueryString.Value ?? "";
                var at = raw.StartsWith("?msg=", StringComparison.Ordinal) ? 0 : raw.IndexOf("&msg=", StringComparison.Ordinal);
                var text = at >= 0 ? Uri.UnescapeDataString(raw.Substring(at + 5)) : context.Request.Query["msg"].ToString();
                var to = context.Request.Query["contacts"].ToString();
                long n;
                lock (store)
                {
                    store.Send("sms", to, "", text);
                    n = store.Outbox.Count;
                }
                return Results.Text("OK: message " + n + " queued for " + to, "text/plain");
            });

            Api.Get(app, store, "/__outbox", q =>
            {
                var after = q.Long("after") ?? 0;
                return store.Outbox.Where(m => m.N > after).Select(m => new { n = m.N, kind = m.Kind, to = m.To, subject = m.Subject, text = m.Text }).ToList();
            });
        }
    }
}
