/*
 * Checks the wrapper's failure paths against the stub server. Restart drops the per-session server
 * state, so each expected answer shows whether the wrapper logged in again and retried, or raised
 * a COMException.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KFdHorcuBD.Tests
{
    public class ErrorPathTests : StubServer
    {
        [Fact]
        public void A_lost_session_logs_in_again_and_retries_where_the_code_does()
        {
            var server = Connect("ana");
            Restart();
            int recsOut;
            object parameters = "a", ownerData = null;
            // Succeeds only if the wrapper logs in again as ana in the new session; the scalar "a"
            // arrives as a one-element array, hence the trailing a.
            Assert.Equal("Clientes|c|a", server.AS_GetRecords("Clientes", -1, out recsOut, 0, "c", ref parameters, ref ownerData));

            Restart();
            object dataOut;
            string error;
            Assert.Equal(0, server.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            // The second element is null because the new session never received AsignaEmpresa.
            Assert.Equal(new object[] { "select 1", null }, dataOut);

            Restart();
            var ex = Assert.Throws<COMException>(() => server.AS_DataRequest("Clientes", DBNull.Value));
            // No retry is expected here; the message joins the exception's type name and a fixed
            // text with no space between them.
            Assert.Equal("System.TimeoutExceptionEl tiempo de inactividad ha sido superado, por favor ingrese nuevamente", ex.Message);
        }

        [Fact]
        public void A_refused_relogin_throws_the_saved_error_text()
        {
            var server = Connect("");
            Restart();
            int recsOut;
            object parameters = "a", ownerData = null;
            // The relogin with the same empty name is refused again, and that refusal's error text
            // is expected as the message.
            Assert.Equal("Usuario no valido", Assert.Throws<COMException>(() => server.AS_GetRecords("Clientes", -1, out recsOut, 0, "c", ref parameters, ref ownerData)).Message);
        }

        [Fact]
        public void GetRecords_sends_DBNull_as_an_empty_string_and_a_scalar_as_a_one_element_array()
        {
            var server = Connect("ana");
            int recsOut;
            object parameters = DBNull.Value, ownerData = null;
            Assert.Equal("P|c|", server.AS_GetRecords("P", -1, out recsOut, 0, "c", ref parameters, ref ownerData));
            parameters = 7;
            // Set again because the wrapper is expected to leave parameters as an empty string
            // after a call; a null CommandText comes out empty, and RecsOut 1 shows 7 went as one
            // element.
            Assert.Equal("P||7", server.AS_GetRecords("P", -1, out recsOut, 0, null, ref parameters, ref ownerData));
            Assert.Equal(1, recsOut);
        }

        [Fact]
        public void ProgramLogin_reports_a_non_array_input_as_COMException()
        {
            var server = Wrapper();
            object dataOut;
            string error;
            Assert.Throws<COMException>(() => server.ProgramLogin("ana", out dataOut, out error));
        }
    }
}
