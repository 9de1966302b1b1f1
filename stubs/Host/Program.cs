// Stand-in for the Android head's MainActivity: starts the app on the text screen (Screen) and reads the user's
// commands from standard input, one a line, until quit or the end of the input; "help" lists them.
// Start it with stubs/run.sh (which starts the backend replacement and sets the network, stubs/env.sh).
// Settings (environment), read by the phone (Xamarin.Forms.StandIn.Phone): SYROVIA_LOCATION=<lat>,<lon> (the last
// known location; none by default), SYROVIA_DEVICE_ID; and SYROVIA_BACKEND_PORT for the outbox of the SMS gateway.
using System;

namespace Syrovia.Host
{
    public static class Program
    {
        public static void Main()
        {
            var echo = Console.IsInputRedirected;
            using var screen = Screen.Start();
            Console.Write(screen.Look());
            while (true)
            {
                if (!echo)
                    Console.Write("> ");
                var command = Console.ReadLine();
                if (command == null || command.Trim() == "quit")
                    break;
                if (echo)
                    Console.WriteLine("> " + command);
                Console.Write(screen.Do(command));
            }
        }
    }
}
