/*
 * A status reply with error and result flags wrapping one data payload.
 */
namespace MerchantBLLWPF.Modelos
{
    public class clsRespuestaEstatusIEnvios
    {
        public bool error { get; set; }
        public bool resultado { get; set; }
        public DataclsRespuestaEstatusIEnvios data { get; set; }
    }

   

}
