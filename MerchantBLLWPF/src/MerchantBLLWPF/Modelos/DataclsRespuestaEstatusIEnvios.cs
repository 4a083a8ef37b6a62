/*
 * Payload of a status reply: a status key plus its text.
 */
namespace MerchantBLLWPF.Modelos
{
    public class DataclsRespuestaEstatusIEnvios
    {
        public string clave_estatus { get; set; }
        public string estatus { get; set; }
    }

}
