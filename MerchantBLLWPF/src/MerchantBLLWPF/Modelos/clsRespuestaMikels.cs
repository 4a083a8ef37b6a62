/*
 * Maps a reply whose TransactionResponse array holds pairs of a transaction code and its
 * description, matched to JSON keys by property name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;



namespace MerchantBLLWPF.Modelos
{
    public class Root
    {
        public List<clsRespuestaMikels> TransactionResponse { get; set; }
    }

    public class clsRespuestaMikels
    {
        public string TransactionCode { get; set; }
        public string TransactionDesc { get; set; }
    }

}
