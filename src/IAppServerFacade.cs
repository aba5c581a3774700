/*
 * Declares the COM-visible operations other than the AS_ calls; AppServerComWrapper implements
 * them. Arrays arrive as object and are cast to object[] for the service. Set_Appserver must run
 * first because it creates the channel that every other call uses.
 */
using System;
using System.Runtime.InteropServices;

namespace KFdHorcuBD
{
    [GuidAttribute("CD1B1CA0-1EE5-436D-A043-4CE722C4F82C")]
    [ComVisibleAttribute(true)]
    public interface IAppServerFacade
    {
        #region Propias
        void Set_Appserver(String host, String port);        
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        #endregion
    }
}
