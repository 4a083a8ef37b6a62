namespace MerchantBLLWPF.Modelos.SrEnvios.Quote
{
    /// <summary>
    /// Clase que representa el paquete a cotizar.
    /// </summary>
    public class Parcel
    {
    }
}
