/*
 * Runs each wrapper method through a logged-in session against the stub server, which builds its
 * answers from the call's own arguments, mostly as text joined with | and arrays joined with
 * commas. Each expected value is those inputs traced through the stub, showing what the wrapper
 * sent and how it converted the reply.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KFdHorcuBD.Tests
{
    public class JobTests : StubServer
    {
        [Fact]
        public void Login_is_accepted_refused_or_reports_a_lost_connection()
        {
            var server = Wrapper();
            object dataOut;
            string error;
            Assert.Equal(0, server.ProgramLogin(new object[] { "ana" }, out dataOut, out error));
            Assert.Equal(new object[] { "ana" }, dataOut);
            Assert.Equal(1, server.ProgramLogin(new object[] { "" }, out dataOut, out error));
            Assert.Equal("Usuario no valido", error);

            Restart();
            Assert.Equal(0, server.ProgramLogin(new object[] { "ana" }, out dataOut, out error));
            // After Restart the old session is gone, and ProgramLogin is expected to report it
            // rather than fail: the result is still 0, but dataOut is the number 0 and error holds
            // text.
            Assert.Equal(0, dataOut);
            Assert.NotEmpty(error);
        }

        [Fact]
        public void GetRecords_sends_provider_command_and_params_and_resets_params()
        {
            var server = Connect("ana");
            int recsOut;
            object parameters = new object[] { "a", 5 }, ownerData = null;
            Assert.Equal("Clientes|select|a,5", server.AS_GetRecords("Clientes", -1, out recsOut, 0, "select", ref parameters, ref ownerData));
            Assert.Equal(2, recsOut);
            // RecsOut is the stub's count of the sent parameters, and the ref argument comes back
            // as an empty string rather than the array that was sent.
            Assert.Equal("", parameters);
        }

        [Fact]
        public void ApplyUpdates_turns_a_null_answer_into_DBNull()
        {
            var server = Connect("ana");
            int errorCount;
            object ownerData = null;
            // The stub answers null; the wrapper is expected to hand back DBNull.Value instead.
            Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("Clientes", "delta", 0, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
        }

        [Fact]
        public void Execute_returns_the_servers_params()
        {
            var server = Connect("ana");
            object parameters = "x", ownerData = null;
            server.AS_Execute("Clientes", "borrar", ref parameters, ref ownerData);
            // The stub overwrites the ref Params with its joined text, and that text must reach
            // the caller's variable.
            Assert.Equal("Clientes|borrar|x", parameters);
        }

        [Fact]
        public void Metadata_and_custom_requests_reach_the_provider()
        {
            var server = Connect("ana");
            object ownerData = "o";
            Assert.Equal("Clientes|o", server.AS_GetParams("Clientes", ref ownerData));
            Assert.Equal("Pedidos|fila|2", server.AS_RowRequest("Pedidos", "fila", 2, ref ownerData));
            Assert.Equal("Clientes|a,b", server.AS_DataRequest("Clientes", new object[] { "a", "b" }));
            Assert.Equal("Clientes|", server.AS_DataRequest("Clientes", DBNull.Value));
            // The stub records each distinct provider name per session in first-use order, so
            // Clientes (first named by GetParams) and Pedidos appear once each.
            Assert.Equal("Clientes,Pedidos", server.AS_GetProviderNames());
        }

        [Fact]
        public void Generic_sends_arrays_and_DBNull_as_an_empty_string_and_leaves_a_bad_cast_unwrapped()
        {
            var server = Connect("ana");
            object dataOut;
            Assert.Equal(2, server.Generic(new object[] { "a", "b" }, out dataOut));
            Assert.Equal(new object[] { "a", "b" }, dataOut);
            // DBNull goes out as a one-element array holding an empty string, which the stub
            // echoes back with a count of 1.
            Assert.Equal(1, server.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, dataOut);
            // A non-array argument is expected to surface as InvalidCastException itself, not as
            // the COMException that ProgramLogin gives for the same mistake.
            Assert.Throws<InvalidCastException>(() => server.Generic("a", out dataOut));
        }

        [Fact]
        public void BuscarFechaServidor_returns_the_servers_clock()
        {
            // The stub returns DateTime.Now in this same process, hence the one-minute window.
            Assert.InRange(Connect("ana").BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidas_reports_a_server_fault_as_COMException_with_its_message()
        {
            var server = Connect("ana");
            server.ActualizarSalidas("P01");
            // The stub faults on an empty program code, and its fault text is expected as the
            // COMException message.
            Assert.Equal("Programa vacio", Assert.Throws<COMException>(() => server.ActualizarSalidas("")).Message);
        }

        [Fact]
        public void BuscarPathProgramaArreglo_returns_a_path_for_each_program()
        {
            object dataOut;
            Connect("ana").BuscarPathProgramaArreglo(new object[] { "P1", "P2" }, "x=1", "A", "ana", out dataOut);
            // Each path is built as TipUsua/CodUsua/program?params, so P1 with A, ana and x=1
            // gives A/ana/P1?x=1.
            Assert.Equal(new object[] { "A/ana/P1?x=1", "A/ana/P2?x=1" }, dataOut);
        }

        [Fact]
        public void GenerarRMT_returns_the_servers_count()
        {
            Assert.Equal(3, Connect("ana").GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void EjecutarSQL_runs_for_the_assigned_company()
        {
            var server = Connect("ana");
            // Must come first in the same session: EjecutarSQL returns the company this call
            // stored, and null when none was set.
            server.AsignaEmpresa(new object[] { "E01" });
            object dataOut;
            string error;
            Assert.Equal(0, server.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "select 1", "E01" }, dataOut);
        }

        [Fact]
        public void Dispose_closes_the_channel()
        {
            var server = Connect("ana");
            server.Dispose();
            Assert.Throws<COMException>(() => server.BuscarFechaServidor());
        }
    }
}
