// Test helper: a fresh backend replacement (its seed state) and a fresh phone running the real App on the host's
// screen, driven with the text screen's commands; each command returns the screen as text.
//   await using var phone = await Session.StartAsync("12.9352,77.6245");
//   var s = phone.Do("tap user.png");
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Syrovia.Backend;
using Syrovia.Host;
using Xamarin.Forms.StandIn;
using Xunit;

namespace AppTests
{
    // The app and the backend are one per process: the UI tests run one at a time.
    [CollectionDefinition("UI", DisableParallelization = true)]
    public class UiCollection
    {
    }

    public sealed class Session : IAsyncDisposable
    {
        BackendServer backend;
        Screen screen;

        // The screen after the app started (or after the last command).
        public string Text { get; private set; }

        public static async Task<Session> StartAsync(string location, string deviceId = "test-device")
        {
            var port = Environment.GetEnvironmentVariable("SYROVIA_BACKEND_PORT");
            // A port given in the environment overrides the default; it must be an integer or
            // int.Parse throws.
            var session = new Session { backend = await BackendServer.StartAsync(port == null ? BackendServer.DefaultPort : int.Parse(port)) };
            Phone.Reset();
            Phone.DeviceId = deviceId;
            // The location is set before the app starts because the first screen already depends
            // on it, as the banner tests show.
            Screen.SetLocation(location);
            session.screen = Screen.Start();
            session.Text = session.screen.Look();
            return session;
        }

        public string Do(string command) => Text = screen.Do(command);

        // The OTP of the last SMS or e-mail on the screen.
        public string Otp() => Regex.Match(Text, @"OTP is (\d+)", RegexOptions.RightToLeft).Groups[1].Value;

        // Logs in as a user does: the user icon, LoginPage with the phone or e-mail, Auth with the OTP received.
        public string LogIn(string id)
        {
            Do("tap user.png");
            Do("type loginname " + id);
            Do("tap Login");
            // The OTP is read from the screen the first Login tap left, so that screen must show
            // the SMS or e-mail.
            Do("type auth " + Otp());
            return Do("tap Login");
        }

        // The phone loses (true) or gets back (false) its network: every request then fails with 502 Bad Gateway.
        public void Offline(bool offline) => backend.Offline = offline;

        // Answers the "Faild" alerts on the screen s, left by requests that found no network (see Offline), checking that
        // the app has not stopped; returns the screen after them.
        public string AnswerFailed(string s)
        {
            Assert.DoesNotContain("has stopped", s);
            Assert.Contains("-- alert: Faild / Response status code does not indicate success: 502", s);
            // One page may send several requests, each leaving its own alert, so all of them are
            // answered.
            while (s.Contains("-- alert: Faild /"))
                s = Do("answer OK");
            Assert.DoesNotContain("has stopped", s);
            return s;
        }

        // The app closed and started again on the same phone, against the same backend.
        public string Restart()
        {
            screen.Dispose();
            // Only the app restarts; the backend and its state are kept, so a logout or saved data
            // outlives the restart.
            screen = Screen.Start();
            return Text = screen.Look();
        }

        public async ValueTask DisposeAsync()
        {
            screen?.Dispose();
            await backend.DisposeAsync();
        }
    }
}
