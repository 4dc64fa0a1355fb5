/*
 * COM-visible contract for payroll settlement calls. Set_Appserver sets the service host and port
 * and must be called first. The other members take loosely typed object arguments, which the
 * implementation casts to object arrays before forwarding them.
 */
namespace KNmLiqCpBD
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("92BE6D06-2BB8-4167-BD7A-FB553C858939")]
    public interface IPayrollSettlement
    {
        void Set_Appserver(string pStHost, string pStPort);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);        
        void BuscarPathProgramaArreglo(Object pArrPrograma,string pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT);
        int GenerarRMT(Object pDataIN);
        void AsignaEmpresa(Object pDataIN);
        int EjecutarSQL(Object pDataIN, out Object pDataOUT, out string pStError);
    }
}
