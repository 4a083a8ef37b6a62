/*
 * Fetches delivery evidence for a shipment from the Estafeta evidence endpoint. The constructor
 * loads the carrier credentials and prepares one reusable POST description whose Url, headers and
 * parameters come from the database. GetEvidence then sets the shipmentIndex parameter, sends the
 * request, and cuts the reply down to the base64 text that follows the embedded PDF data prefix.
 */
using MerchantBLLWinForm.Entities;
using RestSharp;
using System;
using System.Collections.Generic;

namespace MerchantBLLWinForm.Entities
{
    public class Estafeta : Carrier
    {
        private GenericResponse _genericResponse;
        public Dictionary<string, string> ApiCredentials { get; set; }
        private ApiManagerParams _apiParamsEvidences;

        public Estafeta(MerchantBLLWPF.Modelos.clsConexion cn) : base(cn)
        {
            Login();
        }

        /// <summary>
        /// Any failure here, such as missing credentials or no UrlEvidence key, is swallowed and
        /// leaves _apiParamsEvidences null. GetEvidence then fails inside its own try block and
        /// returns null.
        /// </summary>
        private void Login()
        {
            try
            {
                #region GetCredentials
                ApiCredentials = GetCredentialsDic("ESTAFETA");
                #endregion

                #region Params

                _apiParamsEvidences = new ApiManagerParams() {
                    Url = ApiCredentials["UrlEvidence"],
                    Source = "Estafeta - Evidencias",
                    Method = Method.POST,
                    Format = DataFormat.Json,
                    Headers = GetHeadersNParamsDic("ENDPOINT_EVIDENCE_EA"),
                    Parameters = GetHeadersNParamsDic("ENDPOINT_EVIDENCE_EA", false)
                };

                #endregion
            }
            catch (Exception ex)
            {
            }
        }

        public string GetEvidence(string tracking_return)
        {
            try
            {
                // Writes into the shared Parameters dictionary, so each call sends the latest
                // tracking value.
                _apiParamsEvidences.Parameters["shipmentIndex"] = tracking_return;
                _genericResponse = ApiManagers.ApiHandlerAsync<IRestResponse>(_apiParamsEvidences);

                // Null covers both a failed call and a reply with neither a body nor an error
                // code.
                if (_genericResponse == null || (_genericResponse.Response == null && string.IsNullOrEmpty(_genericResponse.ErrorCode)))
                {
                    return null;
                }

                // Removes line breaks and the surrounding object tag, then keeps the text up to
                // the first space, which is the base64 payload.
                string respuesta = (_genericResponse.Response as IRestResponse).Content.Replace("\n", "")
                    .Replace("\r", "")
                    .Replace("<object data='data:application/pdf;base64,  ", "")
                    .Replace("'  width=\"100%\" height=\"600px\">", "")
                    .Split(' ')[0];

                if (string.IsNullOrEmpty(respuesta))
                    return null;

                return respuesta;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
