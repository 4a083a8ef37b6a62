/*
 * Sends one HTTP request built from an ApiManagerParams and turns the outcome into a
 * GenericResponse or null. The request goes to the base Url with optional headers, parameters and
 * a raw JSON body. The reply content is checked against NormalizedErrors first. After that, the
 * status code decides whether the body is returned, the response is flagged as unauthorized, or
 * the call yields null. Callers must handle null, which also results from any exception.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;

namespace MerchantBLLWinForm.Entities
{
    public static class ApiManagers
    {

        public static GenericResponse ApiHandlerAsync<T>(ApiManagerParams oParams, string saleOrderId = "", string referenceOrder = "")
        {
            GenericResponse response = new GenericResponse();

            try
            {
                RestClient client = new RestClient(oParams.Url);

                // An empty resource path sends the request to Url exactly as given.
                RestRequest request = new RestRequest("", oParams.Method, oParams.Format);

                if (oParams.Headers != null)
                    request.AddHeaders(oParams.Headers);

                #region Parameters
                if (oParams.Parameters != null)
                {
                    foreach (var item in oParams.Parameters)
                    {
                        // QueryParam puts every parameter in the URL query string; otherwise they
                        // are added as RestSharp GetOrPost parameters.
                        if (oParams.QueryParam)
                            request.AddQueryParameter(item.Key, item.Value);
                        else
                            request.AddParameter(item.Key, item.Value);
                    }
                }
                #endregion

                #region Body
                // Body is JSON already, so it goes out as it is.
                if (!string.IsNullOrEmpty(oParams.Body))
                    request.AddParameter("application/json", oParams.Body, ParameterType.RequestBody);
                #endregion

                #region Response
                var resultResponse = client.Execute(request);

                #region Errors

                // Error matching runs before the status check, so a known error text wins over any
                // status code, and the first entry whose key occurs in the content decides. With a
                // Source set the caller gets only ErrorCode, with Status left null; without one
                // the method returns null.
                if (oParams.NormalizedErrors != null)
                {
                    foreach (KeyValuePair<string, (string Value, string Code)> item in oParams.NormalizedErrors)
                    {
                        if (resultResponse.Content.Contains(item.Key))
                        {
                            if (!String.IsNullOrEmpty(oParams.Source))
                            {
                                response.ErrorCode = item.Value.Code;
                                return response;
                            }
                                
                            else
                                return null;
                        }
                    }
                }

                #endregion
                // Holds the enum name, for example "OK" or "NotFound".
                response.Status = resultResponse.StatusCode.ToString();

                switch (resultResponse.StatusCode)
                {
                    case System.Net.HttpStatusCode.OK:
                    case System.Net.HttpStatusCode.Created:
                    case System.Net.HttpStatusCode.Accepted:

                        try
                        {
                            // A 2xx reply whose body mentions an expired access token is treated
                            // as unauthorized and leaves Response null.
                            if (resultResponse.Content.Contains("Expired access token"))
                            {
                                response.Unauthorized = true;
                                break;
                            }

                            // Asking for IRestResponse returns the raw response object, as
                            // Estafeta does. Any other T is deserialized from JSON, and a parse
                            // failure leaves Response null instead of failing the call.
                            if (typeof(T) == typeof(IRestResponse))
                                response.Response = resultResponse;
                            else
                                response.Response = JsonConvert.DeserializeObject<T>(resultResponse.Content);

                        }
                        catch (Exception)
                        {
                            response.Response = null;
                        }
                        break;
                    // A 500 still yields a response with Response null, marked unauthorized only
                    // when the content mentions an expired token.
                    case System.Net.HttpStatusCode.InternalServerError:

                        if (resultResponse.Content.Contains("Expired token"))
                            response.Unauthorized = true;

                        break;
                    case System.Net.HttpStatusCode.Unauthorized:
                        response.Unauthorized = true;
                        break;
                    // Any other status, for example 400 or 404, returns null, so the caller cannot
                    // tell which status it was.
                    default:
                        return null;

                }
                #endregion

                return response;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
