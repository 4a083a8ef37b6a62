namespace MerchantBLLWPF.Modelos.SrEnvios.Quote
{
    /// <summary>
    /// Clase que representa un transportista en el sistema de cotizaciones.
    /// </summary>
    public class Carrier
    {
        /// <summary>
        /// Obtiene o establece el nombre del transportista.
        /// </summary>
        public string name { get; set; }
    }
}
