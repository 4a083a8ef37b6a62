/*
 * Reads carrier configuration from MySQL through the connection wrapper Cn. Credentials come from
 * a stored procedure, and per-endpoint header or parameter sets come from m_configuration_apis.
 * Each set is stored as two pipe-delimited strings, one of keys and one of values, matched by
 * position. Both methods reuse _transientDT as scratch storage and return null when anything
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySqlConnector;

namespace MerchantBLLWinForm.Entities
{
    public class Carrier
    {
        public MerchantBLLWPF.Modelos.clsConexion Cn { get; set; }
        /// <summary>
        /// Overwritten by each query, so it carries nothing meaningful from one call to the next.
        /// </summary>
        private DataTable _transientDT;
        private string _className;

        public Carrier(MerchantBLLWPF.Modelos.clsConexion cn)
        {
            Cn = cn;
            _className = GetType().Name;
        }

        /// <summary>
        /// Builds a title-to-value map from the rows returned for the carrier name. A duplicate
        /// title makes Add throw, which turns the whole result into null.
        /// </summary>
        public Dictionary<string, string> GetCredentialsDic(string carrierName)
        {
            Dictionary<string, string> oDicCredentials = new Dictionary<string, string>();

            try
            {
                _transientDT = Cn.TraeDataTable
                    (
                        "CALL SP_Creator_GetCarrierCredentials(@carrierName)",
                        new MySqlParameter[] { new MySqlParameter("@carrierName", carrierName) },
                        CommandType.Text
                    );

                foreach (DataRow _posRow in _transientDT.Rows)
                    oDicCredentials.Add(_posRow["title"].ToString(), _posRow["value"].ToString());

                return oDicCredentials;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// headerOrParam true reads the header columns and false reads the params columns. Only the
        /// first matching row is used; no row makes Rows[0] throw and the result null. Example:
        /// keys "A|B" with values "1|2" give {A:"1", B:"2"}, and custom entries are then applied on
        /// top.
        /// </summary>
        public Dictionary<string, string> GetHeadersNParamsDic(string endpointName, bool headerOrParam = true, 
            Dictionary<string, string> customHeadersOrParams= null)
        {
            Dictionary<string, string> oDicCredentials = new Dictionary<string, string>();
            string keys = "";
            string values = "";

            try
            {
                _transientDT = Cn.TraeDataTable
                    (
                        "SELECT header_key, header_values, params_key, params_values FROM m_configuration_apis WHERE nombreEndpoint = @endpointName;",
                        new MySqlParameter[] { new MySqlParameter("@endpointName", endpointName) },
                        CommandType.Text
                    );

                if (headerOrParam)
                {
                    keys = _transientDT.Rows[0]["header_key"].ToString();
                    values = _transientDT.Rows[0]["header_values"].ToString();
                }
                else
                {
                    keys = _transientDT.Rows[0]["params_key"].ToString();
                    values = _transientDT.Rows[0]["params_values"].ToString();
                }

                // Keys are inserted first with empty values. A repeated key throws, and an empty
                // keys string yields one empty-string key.
                foreach (string key in keys.Split('|'))
                    oDicCredentials.Add(key, "");

                // Pairs the i-th key in enumeration order with the i-th value. Fewer values than
                // keys throws and returns null; extra values are ignored.
                for (int i = 0; i < keys.Split('|').Length; i++)
                    oDicCredentials[oDicCredentials.ElementAt(i).Key] = values.Split('|')[i];

                // Custom entries replace configured values that have the same key and add keys
                // that are not there yet.
                if (customHeadersOrParams != null)
                    foreach (var item in customHeadersOrParams)
                        if (oDicCredentials.TryGetValue(item.Key, out string value))
                            oDicCredentials[item.Key] = item.Value;
                        else
                            oDicCredentials.Add(item.Key, item.Value);

                return oDicCredentials;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
