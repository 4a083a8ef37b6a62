/*
 * Provides a label lookup that ignores the sale order id and returns an empty string without any
 * database or network work.
 */
using MerchantBLLWPF.Services;
using Newtonsoft.Json;
using RestSharp;
using System;
using MySqlConnector;

namespace MerchantBLLWPF.Modelos
{
    public class mdlGarviRia
    {
        public string GetLabel(string sale_order_id)
        {
            try
            {
                return "";
            }
            catch (Exception)
            {
                return "0";
            }
        }



    }
}
