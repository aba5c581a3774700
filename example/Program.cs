// Does a COM client's part: Example.exe HOST PORT USER PROVIDER COMMANDTEXT
using KFdHorcuBD;
using System;

class Program
{
    static void Main(string[] args)
    {
        using (var server = new AppServerComWrapper())
        {
            server.Set_Appserver(args[0], args[1]);
            object dataOut;
            string error;
            int login = server.ProgramLogin(new object[] { args[2] }, out dataOut, out error);
            Console.WriteLine("Login: " + login + " " + error);
            // A nonzero result means the login was refused, with the reason left in error, so no
            // further call is made on this server.
            if (login != 0)
                return;
            Console.WriteLine("Server date: " + server.BuscarFechaServidor());
            int recsOut;
            object parameters = DBNull.Value, ownerData = null;
            // parameters is passed by reference; the tests expect a DBNull here to go out as an
            // empty value and the variable to come back as an empty string.
            var records = server.AS_GetRecords(args[3], -1, out recsOut, 0, args[4], ref parameters, ref ownerData);
            Console.WriteLine("Records (" + recsOut + "): " + records);
        }
    }
}
