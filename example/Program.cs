// Plays the COM client: creates KNmCalhe, logs in and calls it.
// Usage: mono Example.exe HOST PORT USER [ITEM...]
namespace Example {
    using System;
    using KNmCalheBD;

    /// <summary>
    /// Logs in as USER against the server at HOST and PORT, asks for the server date, then sends
    /// each ITEM through Generic and prints what comes back.
    /// </summary>
    public static class Program {
        public static void Main(string[] args) {
            using (KNmCalhe calhe = new KNmCalhe()) {
                calhe.Set_Appserver(args[0], args[1]);
                object dataOut;
                string error;
                // The second login element is sent empty. Any result other than zero ends the run,
                // and returning inside the using block still disposes the client.
                int result = calhe.ProgramLogin(new object[] { args[2], "" }, out dataOut, out error);
                Console.WriteLine("ProgramLogin: " + result + " " + error);
                if (result != 0) { return; }
                Console.WriteLine("BuscarFechaServidor: " + calhe.BuscarFechaServidor());
                // Items are the arguments after HOST, PORT and USER, so "h 9000 ana x y" sends {x,
                // y}; with no ITEM the array is empty.
                object[] items = new object[args.Length - 3];
                Array.Copy(args, 3, items, 0, items.Length);
                object itemsOut;
                int count = calhe.Generic(items, out itemsOut);
                Console.WriteLine("Generic: " + count + " {" + string.Join(", ", (object[])itemsOut) + "}");
            }
        }
    }
}
