// Part of the stand-in for the Syrovia backend: backend.md section A (users, device logins, OTPs, e-mail, profile).
// A device is logged in by valotp (cookid -> user) and out by logout; valcook answers the identifier the user
// logged in with. An OTP is valid for 10 minutes, for its user and the device that asked for it, once.
// The tests move the backend's clock forward to see an OTP expire:  GET /__clock?minutes=<n>  ->  [{"RESULT":"<now>"}]
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Syrovia.Backend
{
    internal static class Identity
    {
        public static void Map(WebApplication app, Store store)
        {
            var late = TimeSpan.Zero;
            Api.Get(app, store, "/__clock", q =>
            {
                late += TimeSpan.FromMinutes(q.Int("minutes", 0));
                return Api.Result((DateTime.UtcNow + late).ToString("o"));
            });

            // A1: the user this device is logged in as, or "".
            Api.Get(app, store, "/items/valcook", q =>
            {
                var login = store.Logins.FirstOrDefault(l => l.CookId == q["uname"]);
                if (login == null)
                {
                    return Api.Result("");
                }
                var user = store.Users.First(u => u.Id == login.UserId);
                // The identifier typed at login (it finds the user while logged in), unless another user has it now.
                return Api.Result(store.FindUser(login.Login) == user ? login.Login : user.Phone);
            });

            // A2: "0" for an unknown phone or e-mail.
            Api.Get(app, store, "/items/valuser", q => Api.Result(store.FindUser(q["phone"]) == null ? "0" : "1"));

            // A3: "0" when neither the phone nor the (optional) e-mail is registered.
            Api.Get(app, store, "/items/valemail", q =>
            {
                var taken = store.FindUser(q["phone"]) != null || store.FindUser(q["email"]) != null;
                return Api.Result(taken ? "1" : "0");
            });

            // A4: registers a user; uname is the person's name.
            Api.Get(app, store, "/items/reguser", q =>
            {
                var phone = q["phone"].Trim();
                var email = q["email"].Trim();
                if (phone == "" || store.FindUser(phone) != null || store.FindUser(email) != null)
                {
                    return Api.Result("0");
                }
                store.Users.Add(new User { Id = store.Users.Max(u => u.Id) + 1, Name = q["uname"].Trim(), Phone = phone, Email = email });
                return Api.Result("1");
            });

            // A5, A6: a new OTP for the user and device; the app sends it by SMS or through sendemail.
            Api.Get(app, store, "/items/crotpphone", q => NewOtp(store, q, DateTime.UtcNow + late));
            Api.Get(app, store, "/items/crotpem", q => NewOtp(store, q, DateTime.UtcNow + late));

            // A7: the mail goes to the outbox (read by the text screen and the tests through /__outbox).
            Api.Get(app, store, "/items/sendemail", q =>
            {
                store.Send("email", q["remail"], q["subjecth"], q["bodyh"]);
                return Api.Result("1");
            });

            // A8: checks the latest OTP of the user asked from this device; on success the device is logged in.
            Api.Get(app, store, "/items/valotp", q =>
            {
                var user = store.FindUser(q["uname"]);
                var cookid = q["cookid"];
                var otp = user == null ? null : store.Otps.LastOrDefault(o => o.UserId == user.Id && o.CookId == cookid);
                if (otp == null || otp.Expires < DateTime.UtcNow + late || otp.Code != q["otp"].Trim())
                {
                    return Api.Result("INVALID");
                }
                store.Otps.RemoveAll(o => o.UserId == user.Id);
                store.Logins.RemoveAll(l => l.CookId == cookid);
                store.Logins.Add(new DeviceLogin { CookId = cookid, UserId = user.Id, Login = q["uname"].Trim() });
                return Api.Result("VALID");
            });

            // A9: logs the user out on every device (no cookid is sent).
            Api.Get(app, store, "/items/logout", q =>
            {
                var user = store.FindUser(q["uname"]);
                if (user != null)
                {
                    store.Logins.RemoveAll(l => l.UserId == user.Id);
                }
                return Api.Result("1");
            });

            // A10: the profile menu, in display order.
            Api.Get(app, store, "/items/getprofilemenu", q => new[] { "My Profile", "Orders", "Address", "Home", "Help", "Logout" }.Select(m => new { RESULT = m }).ToList());

            // A11
            Api.Get(app, store, "/items/getuserprofile", q =>
            {
                var user = store.FindUser(q["uname"]);
                if (user == null)
                {
                    return Api.Rows();
                }
                return Api.Rows(new { id = user.Id, username = user.Name ?? "", useremail = user.Email ?? "", userphone = user.Phone ?? "" });
            });

            // A12-A14: profile updates (the app does not read these answers). A phone or e-mail that belongs to
            // another user is not taken.
            Api.Get(app, store, "/items/updprofilename", q =>
            {
                var user = store.FindUser(q["uname"]);
                if (user == null)
                {
                    return Api.Result("0");
                }
                user.Name = q["username"].Trim();
                return Api.Result("1");
            });
            Api.Get(app, store, "/items/updprofilephone", q =>
            {
                var user = store.FindUser(q["uname"]);
                var phone = q["userphone"].Trim();
                var owner = store.FindUser(phone);
                if (user == null || phone == "" || (owner != null && owner != user))
                {
                    return Api.Result("0");
                }
                user.Phone = phone;
                return Api.Result("1");
            });
            Api.Get(app, store, "/items/updprofileemail", q =>
            {
                var user = store.FindUser(q["uname"]);
                var email = q["useremail"].Trim();
                var owner = store.FindUser(email);
                if (user == null || email == "" || (owner != null && owner != user))
                {
                    return Api.Result("0");
                }
                user.Email = email;
                return Api.Result("1");
            });

            // A15: read with [0]; an unknown user gets an empty row.
            Api.Get(app, store, "/items/getuserdet", q =>
            {
                var user = store.FindUser(q["uname"]);
                if (user == null)
                {
                    return Api.Rows(new { id = 0L, username = "", useremail = "", userphone = (decimal?)null });
                }
                return Api.Rows(new { id = user.Id, username = user.Name ?? "", useremail = user.Email ?? "", userphone = decimal.TryParse(user.Phone, out var phone) ? phone : (decimal?)null });
            });
        }

        private static object NewOtp(Store store, Query q, DateTime now)
        {
            var user = store.FindUser(q["uname"]);
            if (user == null)
            {
                return Api.Result("");
            }
            var otp = new Otp { UserId = user.Id, CookId = q["cookid"], Code = Random.Shared.Next(100000, 1000000).ToString(), Expires = now.AddMinutes(10) };
            store.Otps.Add(otp);
            return Api.Result(otp.Code);
        }
    }
}
