/*
 * Builds rate and ship SOAP requests and Carta Porte JSON filings from three DataRows: a warehouse
 * origin, an order destination and a product. Each exchange is logged to pcg_request through
 * clsConexion. The ship methods send the service type that the last quote on the same instance
 * stored in Tipo. A multi-package shipment runs CreaMultiguas for the first package and then one
 * MPS call per extra package, passing the master tracking number and a rising sequence number. The
 * SOAP methods log after the remote call and rethrow failures as plain Exceptions, while the Carta
 * Porte methods catch everything and report the result as a bool.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Newtonsoft.Json;
using RestSharp;
using MerchantBLLWPF.wsFedexShip;
using MerchantBLLWPF.wsFedexRate;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Keeps no connection or service proxy between calls; each method builds its own request,
    /// proxy and clsConexion, so Tipo is the only state carried from one call to the next.
    /// </summary>
    public class clsFedex
    {
        /// <summary>
        /// Null on a new instance; a Cotiza that throws leaves any earlier value in place, because
        /// the assignment comes after the service call and the log insert.
        /// </summary>
        public string Tipo { get; set; }
        /// <summary>
        /// Quotes one product shipment from the warehouse row to the customer row and logs the
        /// exchange to pcg_request. producto must hold numeric weight, height, length and width
        /// text; weight goes through decimal.Parse and dimensions through double.Parse, both using
        /// the current culture, so a comma or dot decimal mark in the data must match the machine's
        /// settings or a FormatException is thrown.
        /// </summary>
        public RateReply Cotiza(DataRow origen, DataRow destino, DataRow producto, string sale_order_id, string reference, int numguias)
        {
            // Any failure, including a FormatException or a missing column in the rows below,
            // leaves through one of the three catches, and nothing is logged when the request
            // cannot be built or sent.
            try
            {
                // Credentials and account data are read from appSettings on every call, and a
                // missing key yields null in the request. Each optional value is paired with its
                // Specified flag because the XmlSerializer-based proxy leaves a value out when
                // that flag is false.
                var request = new RateRequest
                {
                    WebAuthenticationDetail = new wsFedexRate.WebAuthenticationDetail
                    {
                        ParentCredential = new wsFedexRate.WebAuthenticationCredential
                        {
                            Key = ConfigurationManager.AppSettings["ParentKey"],
                            Password = ConfigurationManager.AppSettings["ParentPassword"],
                        },
                        UserCredential = new wsFedexRate.WebAuthenticationCredential
                        {
                            Key = ConfigurationManager.AppSettings["Key"],
                            Password = ConfigurationManager.AppSettings["Password"],
                        }
                    },
                    ClientDetail = new wsFedexRate.ClientDetail
                    {
                        AccountNumber = ConfigurationManager.AppSettings["AccountNumber"],
                        MeterNumber = ConfigurationManager.AppSettings["MeterNumber"]
                    },
                    TransactionDetail = new wsFedexRate.TransactionDetail
                    {
                        CustomerTransactionId = "*** Express Domestic Shipping Request using PHP ***"
                    },
                    Version = new wsFedexRate.VersionId
                    {
                        Intermediate = 0,
                        Major = 24,
                        Minor = 0,
                        ServiceId = "crs"
                    },
                    RequestedShipment = new wsFedexRate.RequestedShipment
                    {
                        ShipTimestamp = DateTime.Now,
                        DropoffType = wsFedexRate.DropoffType.REGULAR_PICKUP,
                        ServiceType = wsFedexRate.ServiceType.FEDEX_EXPRESS_SAVER,
                        PackagingType = wsFedexRate.PackagingType.YOUR_PACKAGING,
                        TotalWeight = new wsFedexRate.Weight
                        {
                            Value = decimal.Parse(producto["weight"].ToString()),
                            Units = wsFedexRate.WeightUnits.KG,
                            UnitsSpecified = true,
                            ValueSpecified = true,
                        },
                        Shipper = new wsFedexRate.Party
                        {
                            Contact = new wsFedexRate.Contact
                            {
                                PersonName = origen["contact_name"].ToString(),
                                CompanyName = origen["company"].ToString(),
                                EMailAddress = origen["contact_email"].ToString(),
                                PhoneNumber = origen["contact_phone"].ToString(),
                            },
                            Address = new wsFedexRate.Address
                            {
                                StreetLines = new string[] { origen["address_1"].ToString(), origen["address_2"].ToString() },
                                City = origen["city"].ToString(),
                                StateOrProvinceCode = origen["statecode"].ToString(),
                                PostalCode = origen["zipcode"].ToString(),
                                CountryCode = "MX",
                                CountryName = "MEXICO",
                            }
                        },
                        Recipient = new wsFedexRate.Party
                        {
                            Contact = new wsFedexRate.Contact
                            {
                                PersonName = destino["shipping_recipient"].ToString(),
                                CompanyName = destino["shipping_recipient"].ToString(),
                                EMailAddress = string.Empty,
                                PhoneNumber = destino["shipping_phone"].ToString(),
                            },
                            Address = new wsFedexRate.Address
                            {
                                StreetLines = new string[] { destino["shipping_address1"].ToString(), destino["shipping_address2"].ToString(), destino["shipping_neighborhood"].ToString() },
                                City = destino["shipping_city"].ToString(),
                                StateOrProvinceCode = string.Empty,
                                PostalCode = destino["shipping_zipcode"].ToString(),
                                CountryCode = "MX",
                                Residential = true,
                                ResidentialSpecified = true,
                                CountryName = "MEXICO",
                            },
                        },
                        ShippingChargesPayment = new wsFedexRate.Payment
                        {
                            PaymentType = wsFedexRate.PaymentType.SENDER,
                            PaymentTypeSpecified = true,
                            Payor = new wsFedexRate.Payor
                            {
                                ResponsibleParty = new wsFedexRate.Party
                                {
                                    AccountNumber = "YOUR_ACCOUNT_NUMBER",
                                    Address = new wsFedexRate.Address
                                    {
                                        CountryCode = "MX",
                                    }
                                }
                            }
                        },
                        ShipTimestampSpecified = true,
                        DropoffTypeSpecified = true,
                        ServiceTypeSpecified = true,
                        PackagingTypeSpecified = true,
                        LabelSpecification = new wsFedexRate.LabelSpecification
                        {
                            LabelFormatType = wsFedexRate.LabelFormatType.COMMON2D,
                            LabelFormatTypeSpecified = true,
                            ImageType = wsFedexRate.ShippingDocumentImageType.PDF,
                            ImageTypeSpecified = true,
                            LabelStockType = wsFedexRate.LabelStockType.PAPER_7X475,
                            LabelStockTypeSpecified = true,
                        },
                        PackageCount = "0",
                        RequestedPackageLineItems = new wsFedexRate.RequestedPackageLineItem[]
                        {
                            new wsFedexRate.RequestedPackageLineItem
                            {
                                // GroupPackageCount carries numguias, so the quote covers that
                                // many identical packages, each with the product's weight and
                                // dimensions. TotalWeight above stays at one product's weight
                                // whatever numguias is.
                                SequenceNumber = "1",
                                GroupPackageCount = numguias.ToString(),
                                Weight = new wsFedexRate.Weight
                                {
                                    Value = decimal.Parse(producto["weight"].ToString()),
                                    Units = wsFedexRate.WeightUnits.KG,
                                    ValueSpecified = true,
                                    UnitsSpecified = true,
                                },
                                Dimensions = new wsFedexRate.Dimensions
                                {
                                    Height = double.Parse(producto["height"].ToString()).ToString("F0"),
                                    Length = double.Parse(producto["length"].ToString()).ToString("F0"),
                                    Width = double.Parse(producto["width"].ToString()).ToString("F0"),
                                    Units = wsFedexRate.LinearUnits.CM,
                                    UnitsSpecified = true,
                                },
                                CustomerReferences = new wsFedexRate.CustomerReference[]
                                {
                                    new wsFedexRate.CustomerReference {
                                        // Every package carries this same fixed reference text;
                                        // the reference argument is never placed in the request
                                        // and is used only as purchase_order_id in the log row.
                                        CustomerReferenceType = wsFedexRate.CustomerReferenceType.CUSTOMER_REFERENCE,
                                        Value = "RefXXXXX",
                                        CustomerReferenceTypeSpecified = true,
                                    }
                                }
                            }
                        }
                    }
                };

                // The two-minute timeout covers each call, and the retry can take another two
                // minutes.
                var service = new RateService
                {
                    Timeout = 120000,
                    SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap11,
                };
                // A synchronous SOAP call: a SOAP fault arrives as SoapException, and a transport
                // failure or timeout arrives as WebException, both handled below.
                var reply = service.getRates(request);

                // A FAILURE or ERROR reply for the express saver service triggers exactly one
                // retry on the same request with FEDEX_2_DAY_FREIGHT. The second reply is returned
                // as is, even when it also fails, so callers must still check HighestSeverity.
                if (reply.HighestSeverity == wsFedexRate.NotificationSeverityType.FAILURE || reply.HighestSeverity == wsFedexRate.NotificationSeverityType.ERROR)
                {
                    // Only ServiceType changes; the timestamp, weights and addresses of the first
                    // attempt are reused, so the retry quotes the same shipment.
                    request.RequestedShipment.ServiceType = wsFedexRate.ServiceType.FEDEX_2_DAY_FREIGHT;
                    // This reply replaces the first one, so the failed express saver reply is
                    // neither returned nor logged.
                    reply = service.getRates(request);
                }

                // Credentials are cleared before the request is serialized so the parent and user
                // keys and passwords are not written into pcg_request. This happens after the
                // call, so the already-sent request was unaffected.
                request.WebAuthenticationDetail = null;
                // If this insert throws, the catch-all rethrows it, and the caller gets no reply
                // even though the quote itself came back.
                var c = new clsConexion();
                // The row ties the exchange to reference (as purchase_order_id) and to
                // sale_order_id, stores request and reply as Newtonsoft JSON and takes
                // date_created from the database clock.
                c.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, NOW(), @source)"
                    , new MySqlConnector.MySqlParameter[] {
                      new MySqlConnector.MySqlParameter("@request_str", JsonConvert.SerializeObject(request))
                    , new MySqlConnector.MySqlParameter("@response_str", JsonConvert.SerializeObject(reply))
                    , new MySqlConnector.MySqlParameter("@purchase_order_id", reference)
                    , new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id)
                    , new MySqlConnector.MySqlParameter("@source", "Merch Fedex") }
                    , CommandType.Text);

                // Tipo is set only after a quote that reached this line, and it holds the fallback
                // service name when the retry ran. CreaGuia, CreaMultiguas and MPS read Tipo as
                // their ServiceType, so Cotiza must run first on the same instance or those
                // requests go out with a null service type.
                Tipo = request.RequestedShipment.ServiceType.ToString();
                return reply;
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                // A fault without a detail element keeps its own message.
                string code = !string.IsNullOrEmpty(ex.Detail?.InnerText) ? ex.Detail.InnerText : ex.Message;
                // The SOAP detail text becomes the message of a plain Exception, so callers cannot
                // catch SoapException for this call.
                throw new Exception(code);
            }
            catch (System.Net.WebException ex)
            {
                // Only the message text is kept, so the WebException status and response are lost.
                throw new Exception(ex.Message);
            }
            catch (Exception ex)
            {
                // Rethrowing with throw ex resets the stack trace to this line.
                throw ex;
            }
        }
        /// <summary>
        /// Creates a single-package label using the service chosen by the last Cotiza call on this
        /// instance, then logs the request and reply. The reply is returned without checking its
        /// severity, so a rejected shipment still reaches the caller as a normal reply.
        /// </summary>
        public ProcessShipmentReply CreaGuia(DataRow origen, DataRow destino, DataRow producto, string sale_order_id, string reference)
        {
            // As in Cotiza, bad numeric text or a missing column in the rows throws before
            // anything is sent and ends in the catch-all.
            try
            {
                // Built from the ship proxy's own types, separate from the rate proxy's, so no
                // part of the quote request can be reused here. ServiceType and PackagingType are
                // strings in this proxy, so Tipo goes out as the text Cotiza produced, for example
                // FEDEX_EXPRESS_SAVER.
                var request = new ProcessShipmentRequest
                {
                    WebAuthenticationDetail = new wsFedexShip.WebAuthenticationDetail
                    {
                        ParentCredential = new wsFedexShip.WebAuthenticationCredential
                        {
                            Key = ConfigurationManager.AppSettings["ParentKey"],
                            Password = ConfigurationManager.AppSettings["ParentPassword"],
                        },
                        UserCredential = new wsFedexShip.WebAuthenticationCredential
                        {
                            Key = ConfigurationManager.AppSettings["Key"],
                            Password = ConfigurationManager.AppSettings["Password"],
                        }
                    },
                    ClientDetail = new wsFedexShip.ClientDetail
                    {
                        AccountNumber = ConfigurationManager.AppSettings["AccountNumber"],
                        MeterNumber = ConfigurationManager.AppSettings["MeterNumber"]
                    },
                    TransactionDetail = new wsFedexShip.TransactionDetail
                    {
                        CustomerTransactionId = "*** Express Domestic Shipping Request using PHP ***"
                    },
                    Version = new wsFedexShip.VersionId
                    {
                        Intermediate = 0,
                        Major = 26,
                        Minor = 0,
                        ServiceId = "ship"
                    },
                    RequestedShipment = new wsFedexShip.RequestedShipment
                    {
                        ShipTimestamp = DateTime.Now,
                        DropoffType = wsFedexShip.DropoffType.REGULAR_PICKUP,
                        ServiceType = Tipo,
                        PackagingType = "YOUR_PACKAGING",
                        TotalWeight = new wsFedexShip.Weight
                        {
                            Value = decimal.Parse(producto["weight"].ToString()),
                            Units = wsFedexShip.WeightUnits.KG,
                        },
                        Shipper = new wsFedexShip.Party
                        {
                            Contact = new wsFedexShip.Contact
                            {
                                PersonName = origen["contact_name"].ToString(),
                                CompanyName = origen["company"].ToString(),
                                EMailAddress = origen["contact_email"].ToString(),
                                PhoneNumber = origen["contact_phone"].ToString(),
                            },
                            Address = new wsFedexShip.Address
                            {
                                StreetLines = new string[] { origen["address_1"].ToString(), origen["address_2"].ToString() },
                                City = origen["city"].ToString(),
                                StateOrProvinceCode = origen["statecode"].ToString(),
                                PostalCode = origen["zipcode"].ToString(),
                                CountryCode = "MX",
                                CountryName = "MEXICO",
                            }
                        },
                        Recipient = new wsFedexShip.Party
                        {
                            Contact = new wsFedexShip.Contact
                            {
                                PersonName = destino["shipping_recipient"].ToString(),
                                CompanyName = destino["shipping_recipient"].ToString(),
                                EMailAddress = string.Empty,
                                PhoneNumber = destino["shipping_phone"].ToString(),
                            },
                            Address = new wsFedexShip.Address
                            {
                                StreetLines = new string[] { destino["shipping_address1"].ToString(), destino["shipping_address2"].ToString(), destino["shipping_neighborhood"].ToString() },
                                City = destino["shipping_city"].ToString(),
                                StateOrProvinceCode = string.Empty,
                                PostalCode = destino["shipping_zipcode"].ToString(),
                                CountryCode = "MX",
                                Residential = true,
                                ResidentialSpecified = true,
                                CountryName = "MEXICO",
                            },
                        },
                        ShippingChargesPayment = new wsFedexShip.Payment
                        {
                            PaymentType = wsFedexShip.PaymentType.SENDER,
                            Payor = new wsFedexShip.Payor
                            {
                                ResponsibleParty = new wsFedexShip.Party
                                {
                                    AccountNumber = "YOUR_ACCOUNT_NUMBER",
                                    Address = new wsFedexShip.Address
                                    {
                                        CountryCode = "MX"
                                    }
                                }
                            }
                        },
                        LabelSpecification = new wsFedexShip.LabelSpecification
                        {
                            LabelFormatType = wsFedexShip.LabelFormatType.COMMON2D,
                            ImageType = wsFedexShip.ShippingDocumentImageType.PDF,
                            ImageTypeSpecified = true,
                            LabelStockType = wsFedexShip.LabelStockType.PAPER_7X475,
                            LabelStockTypeSpecified = true,
                        },
                        PackageCount = "0",
                        RequestedPackageLineItems = new wsFedexShip.RequestedPackageLineItem[]
                        {
                            new wsFedexShip.RequestedPackageLineItem
                            {
                                // A single package: sequence 1 of a group of 1, with PackageCount
                                // left at "0" as in the quote.
                                SequenceNumber = "1",
                                GroupPackageCount ="1",
                                Weight = new wsFedexShip.Weight
                                {
                                    Value = decimal.Parse(producto["weight"].ToString()),
                                    Units = wsFedexShip.WeightUnits.KG,
                                },
                                Dimensions = new wsFedexShip.Dimensions
                                {
                                    Height = double.Parse(producto["height"].ToString()).ToString("F0"),
                                    Length = double.Parse(producto["length"].ToString()).ToString("F0"),
                                    Width = double.Parse(producto["width"].ToString()).ToString("F0"),
                                    Units = wsFedexShip.LinearUnits.CM,
                                },
                                CustomerReferences = new wsFedexShip.CustomerReference[]
                                {
                                    new wsFedexShip.CustomerReference {
                                        // The same fixed reference text as the quote; the item
                                        // description fields below carry the seller SKU.
                                        CustomerReferenceType = wsFedexShip.CustomerReferenceType.CUSTOMER_REFERENCE,
                                        Value = "RefXXXXX",
                                    }
                                },
                                ItemDescription = producto["seller_sku"].ToString(),
                                ItemDescriptionForClearance = producto["seller_sku"].ToString()
                            }
                        }
                    }
                };

                // Uses the same two-minute SOAP 1.1 settings as the rate service.
                var service = new ShipService
                {
                    Timeout = 120000,
                    SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap11,
                };
                // One synchronous call that creates the shipment with the PDF label settings
                // above; unlike Cotiza, there is no retry with another service.
                var reply = service.processShipment(request);

                // Cleared after the shipment call and before logging, so the stored request JSON
                // carries no web service credentials.
                request.WebAuthenticationDetail = null;
                var c = new clsConexion();
                // Logged under the same source text as the quote, so quote rows and shipment rows
                // for one order differ only in their JSON content.
                c.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, NOW(), @source)"
                    , new MySqlConnector.MySqlParameter[] {
                      new MySqlConnector.MySqlParameter("@request_str", JsonConvert.SerializeObject(request))
                    , new MySqlConnector.MySqlParameter("@response_str", JsonConvert.SerializeObject(reply))
                    , new MySqlConnector.MySqlParameter("@purchase_order_id", reference)
                    , new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id)
                    , new MySqlConnector.MySqlParameter("@source", "Merch Fedex") }
                    , CommandType.Text);
                return reply;
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                // Same unwrapping as in Cotiza: the detail text becomes the message when present.
                string code = !string.IsNullOrEmpty(ex.Detail?.InnerText) ? ex.Detail.InnerText : ex.Message;
                // The SoapException is not kept as InnerException, so only this text reaches the
                // caller.
                throw new Exception(code);
            }
            catch (System.Net.WebException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception, such as a FormatException from decimal.Parse or a failed
                // log insert, keeps its type.
                throw ex;
            }
        }
        /// <summary>
        /// Opens a multi-piece shipment. PackageCount announces numGuia packages, but only one line
        /// item, sequence 1, is sent here; the others follow through MPS using the master tracking
        /// id from this reply. numGuia is passed through as given, so a non-numeric value reaches
        /// the service unchanged.
        /// </summary>
        public ProcessShipmentReply CreaMultiguas(DataRow origen, DataRow destino, DataRow producto, string sale_order_id, string reference, string numGuia)
        {
            // numGuia.ToString() below throws on a null numGuia, so that case ends in the
            // catch-all before anything is sent.
            try
            {
                // This request matches CreaGuia except for PackageCount, which gives the total
                // number of packages the shipment will hold. The single line item still describes
                // one unit of the product; for numGuia "3", this call sends package 1 and two MPS
                // calls follow.
                var request = new ProcessShipmentRequest
                {
                    WebAuthenticationDetail = new wsFedexShip.WebAuthenticationDetail
                    {
                        ParentCredential = new wsFedexShip.WebAuthenticationCredential
                        {
                            Key = ConfigurationManager.AppSettings["ParentKey"],
                            Password = ConfigurationManager.AppSettings["ParentPassword"],
                        },
                        UserCredential = new wsFedexShip.WebAuthenticationCredential
                        {
                            Key = ConfigurationManager.AppSettings["Key"],
                            Password = ConfigurationManager.AppSettings["Password"],
                        }
                    },
                    ClientDetail = new wsFedexShip.ClientDetail
                    {
                        AccountNumber = ConfigurationManager.AppSettings["AccountNumber"],
                        MeterNumber = ConfigurationManager.AppSettings["MeterNumber"]
                    },
                    TransactionDetail = new wsFedexShip.TransactionDetail
                    {
                        CustomerTransactionId = "*** Express Domestic Shipping Request using PHP ***"
                    },
                    Version = new wsFedexShip.VersionId
                    {
                        Intermediate = 0,
                        Major = 26,
                        Minor = 0,
                        ServiceId = "ship"
                    },
                    RequestedShipment = new wsFedexShip.RequestedShipment
                    {
                        ShipTimestamp = DateTime.Now,
                        DropoffType = wsFedexShip.DropoffType.REGULAR_PICKUP,
                        ServiceType = Tipo,
                        PackagingType = "YOUR_PACKAGING",
                        TotalWeight = new wsFedexShip.Weight
                        {
                            Value = decimal.Parse(producto["weight"].ToString()),
                            Units = wsFedexShip.WeightUnits.KG,
                        },
                        Shipper = new wsFedexShip.Party
                        {
                            Contact = new wsFedexShip.Contact
                            {
                                PersonName = origen["contact_name"].ToString(),
                                CompanyName = origen["company"].ToString(),
                                EMailAddress = origen["contact_email"].ToString(),
                                PhoneNumber = origen["contact_phone"].ToString(),
                            },
                            Address = new wsFedexShip.Address
                            {
                                StreetLines = new string[] { origen["address_1"].ToString(), origen["address_2"].ToString() },
                                City = origen["city"].ToString(),
                                StateOrProvinceCode = origen["statecode"].ToString(),
                                PostalCode = origen["zipcode"].ToString(),
                                CountryCode = "MX",
                                CountryName = "MEXICO",
                            }
                        },
                        Recipient = new wsFedexShip.Party
                        {
                            Contact = new wsFedexShip.Contact
                            {
                                PersonName = destino["shipping_recipient"].ToString(),
                                CompanyName = destino["shipping_recipient"].ToString(),
                                EMailAddress = string.Empty,
                                PhoneNumber = destino["shipping_phone"].ToString(),
                            },
                            Address = new wsFedexShip.Address
                            {
                                StreetLines = new string[] { destino["shipping_address1"].ToString(), destino["shipping_address2"].ToString(), destino["shipping_neighborhood"].ToString() },
                                City = destino["shipping_city"].ToString(),
                                StateOrProvinceCode = string.Empty,
                                PostalCode = destino["shipping_zipcode"].ToString(),
                                CountryCode = "MX",
                                Residential = true,
                                ResidentialSpecified = true,
                                CountryName = "MEXICO",
                            },
                        },
                        ShippingChargesPayment = new wsFedexShip.Payment
                        {
                            PaymentType = wsFedexShip.PaymentType.SENDER,
                            Payor = new wsFedexShip.Payor
                            {
                                ResponsibleParty = new wsFedexShip.Party
                                {
                                    AccountNumber = "YOUR_ACCOUNT_NUMBER",
                                    Address = new wsFedexShip.Address
                                    {
                                        CountryCode = "MX"
                                    }
                                }
                            }
                        },
                        LabelSpecification = new wsFedexShip.LabelSpecification
                        {
                            LabelFormatType = wsFedexShip.LabelFormatType.COMMON2D,
                            ImageType = wsFedexShip.ShippingDocumentImageType.PDF,
                            ImageTypeSpecified = true,
                            LabelStockType = wsFedexShip.LabelStockType.PAPER_7X475,
                            LabelStockTypeSpecified = true,
                        },
                        PackageCount = numGuia.ToString(),
                        RequestedPackageLineItems = new wsFedexShip.RequestedPackageLineItem[]
                        {
                            new wsFedexShip.RequestedPackageLineItem
                            {
                                // This first line item is sequence 1; the rest of the numGuia
                                // packages are sent later by MPS against the master tracking id.
                                SequenceNumber = "1",
                                GroupPackageCount ="1",
                                Weight = new wsFedexShip.Weight
                                {
                                    Value = decimal.Parse(producto["weight"].ToString()),
                                    Units = wsFedexShip.WeightUnits.KG,
                                },
                                Dimensions = new wsFedexShip.Dimensions
                                {
                                    Height = double.Parse(producto["height"].ToString()).ToString("F0"),
                                    Length = double.Parse(producto["length"].ToString()).ToString("F0"),
                                    Width = double.Parse(producto["width"].ToString()).ToString("F0"),
                                    Units = wsFedexShip.LinearUnits.CM,
                                },
                                CustomerReferences = new wsFedexShip.CustomerReference[]
                                {
                                    new wsFedexShip.CustomerReference {
                                        CustomerReferenceType = wsFedexShip.CustomerReferenceType.CUSTOMER_REFERENCE,
                                        Value = "RefXXXXX",
                                    }
                                },
                                ItemDescription = producto["seller_sku"].ToString(),
                                ItemDescriptionForClearance = producto["seller_sku"].ToString()
                            }
                        }
                    }
                };

                var service = new ShipService
                {
                    Timeout = 120000,
                    SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap11,
                };
                var reply = service.processShipment(request);

                // Cleared after the call and before logging, keeping credentials out of the stored
                // request.
                request.WebAuthenticationDetail = null;
                var c = new clsConexion();
                // Logged like CreaGuia; the stored request shows numGuia as PackageCount, which
                // tells a multi-package start apart from a single label in pcg_request.
                c.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, NOW(), @source)"
                    , new MySqlConnector.MySqlParameter[] {
                      new MySqlConnector.MySqlParameter("@request_str", JsonConvert.SerializeObject(request))
                    , new MySqlConnector.MySqlParameter("@response_str", JsonConvert.SerializeObject(reply))
                    , new MySqlConnector.MySqlParameter("@purchase_order_id", reference)
                    , new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id)
                    , new MySqlConnector.MySqlParameter("@source", "Merch Fedex") }
                    , CommandType.Text);
                return reply;
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                // Same unwrapping as in Cotiza.
                string code = !string.IsNullOrEmpty(ex.Detail?.InnerText) ? ex.Detail.InnerText : ex.Message;
                throw new Exception(code);
            }
            catch (System.Net.WebException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Adds one package to an existing multi-piece shipment. TrackingNumber is the master
        /// tracking id returned for the first package, and sequenceNumber is this package's
        /// position within that shipment. Every call sends the same product weight and dimensions,
        /// so each package is described as one unit of the product.
        /// </summary>
        public ProcessShipmentReply MPS(DataRow origen, DataRow destino, DataRow producto, string sale_order_id, string reference, string TrackingNumber, string sequenceNumber)
        {
            // TrackingNumber.ToString() and sequenceNumber.ToString() below throw on null, so a
            // missing value ends in the catch-all before any request is sent.
            try
            {
                // Each package goes as a full shipment request with the same addresses, payment
                // and Tipo as the first, plus MasterTrackingId. PackageCount is "1" here rather
                // than the total given to CreaMultiguas.
                var request = new ProcessShipmentRequest
                {
                    WebAuthenticationDetail = new wsFedexShip.WebAuthenticationDetail
                    {
                        ParentCredential = new wsFedexShip.WebAuthenticationCredential
                        {
                            Key = ConfigurationManager.AppSettings["ParentKey"],
                            Password = ConfigurationManager.AppSettings["ParentPassword"],
                        },
                        UserCredential = new wsFedexShip.WebAuthenticationCredential
                        {
                            Key = ConfigurationManager.AppSettings["Key"],
                            Password = ConfigurationManager.AppSettings["Password"],
                        }
                    },
                    ClientDetail = new wsFedexShip.ClientDetail
                    {
                        AccountNumber = ConfigurationManager.AppSettings["AccountNumber"],
                        MeterNumber = ConfigurationManager.AppSettings["MeterNumber"]
                    },
                    TransactionDetail = new wsFedexShip.TransactionDetail
                    {
                        CustomerTransactionId = "*** Express Domestic Shipping Request using PHP ***"
                    },
                    Version = new wsFedexShip.VersionId
                    {
                        Intermediate = 0,
                        Major = 26,
                        Minor = 0,
                        ServiceId = "ship"
                    },
                    RequestedShipment = new wsFedexShip.RequestedShipment
                    {
                        ShipTimestamp = DateTime.Now,
                        DropoffType = wsFedexShip.DropoffType.REGULAR_PICKUP,
                        ServiceType = Tipo,
                        PackagingType = "YOUR_PACKAGING",
                        TotalWeight = new wsFedexShip.Weight
                        {
                            Value = decimal.Parse(producto["weight"].ToString()),
                            Units = wsFedexShip.WeightUnits.KG,
                        },
                        Shipper = new wsFedexShip.Party
                        {
                            Contact = new wsFedexShip.Contact
                            {
                                PersonName = origen["contact_name"].ToString(),
                                CompanyName = origen["company"].ToString(),
                                EMailAddress = origen["contact_email"].ToString(),
                                PhoneNumber = origen["contact_phone"].ToString(),
                            },
                            Address = new wsFedexShip.Address
                            {
                                StreetLines = new string[] { origen["address_1"].ToString(), origen["address_2"].ToString() },
                                City = origen["city"].ToString(),
                                StateOrProvinceCode = origen["statecode"].ToString(),
                                PostalCode = origen["zipcode"].ToString(),
                                CountryCode = "MX",
                                CountryName = "MEXICO",
                            }
                        },
                        Recipient = new wsFedexShip.Party
                        {
                            Contact = new wsFedexShip.Contact
                            {
                                PersonName = destino["shipping_recipient"].ToString(),
                                CompanyName = destino["shipping_recipient"].ToString(),
                                EMailAddress = string.Empty,
                                PhoneNumber = destino["shipping_phone"].ToString(),
                            },
                            Address = new wsFedexShip.Address
                            {
                                StreetLines = new string[] { destino["shipping_address1"].ToString(), destino["shipping_address2"].ToString(), destino["shipping_neighborhood"].ToString() },
                                City = destino["shipping_city"].ToString(),
                                StateOrProvinceCode = string.Empty,
                                PostalCode = destino["shipping_zipcode"].ToString(),
                                CountryCode = "MX",
                                Residential = true,
                                ResidentialSpecified = true,
                                CountryName = "MEXICO",
                            },
                        },
                        ShippingChargesPayment = new wsFedexShip.Payment
                        {
                            PaymentType = wsFedexShip.PaymentType.SENDER,
                            Payor = new wsFedexShip.Payor
                            {
                                ResponsibleParty = new wsFedexShip.Party
                                {
                                    AccountNumber = "YOUR_ACCOUNT_NUMBER",
                                    Address = new wsFedexShip.Address
                                    {
                                        CountryCode = "MX"
                                    }
                                }
                            }
                        },
                        LabelSpecification = new wsFedexShip.LabelSpecification
                        {
                            LabelFormatType = wsFedexShip.LabelFormatType.COMMON2D,
                            ImageType = wsFedexShip.ShippingDocumentImageType.PDF,
                            ImageTypeSpecified = true,
                            LabelStockType = wsFedexShip.LabelStockType.PAPER_7X475,
                            LabelStockTypeSpecified = true,
                        },
                        PackageCount = "1",
                        MasterTrackingId = new wsFedexShip.TrackingId
                        {
                            TrackingIdType = wsFedexShip.TrackingIdType.FEDEX,
                            TrackingNumber = TrackingNumber.ToString()
                        },
                        RequestedPackageLineItems = new wsFedexShip.RequestedPackageLineItem[]
                        {
                            new wsFedexShip.RequestedPackageLineItem
                            {
                                // Sequence numbers come from the caller; they should keep counting
                                // past 1 for each extra package under the same master tracking id.
                                SequenceNumber = sequenceNumber.ToString(),
                                GroupPackageCount ="1",
                                Weight = new wsFedexShip.Weight
                                {
                                    Value = decimal.Parse(producto["weight"].ToString()),
                                    Units = wsFedexShip.WeightUnits.KG,
                                },
                                Dimensions = new wsFedexShip.Dimensions
                                {
                                    Height = double.Parse(producto["height"].ToString()).ToString("F0"),
                                    Length = double.Parse(producto["length"].ToString()).ToString("F0"),
                                    Width = double.Parse(producto["width"].ToString()).ToString("F0"),
                                    Units = wsFedexShip.LinearUnits.CM,
                                },
                                CustomerReferences = new wsFedexShip.CustomerReference[]
                                {
                                    new wsFedexShip.CustomerReference {
                                        CustomerReferenceType = wsFedexShip.CustomerReferenceType.CUSTOMER_REFERENCE,
                                        Value = "RefXXXXX",
                                    }
                                },
                                ItemDescription = producto["seller_sku"].ToString(),
                                ItemDescriptionForClearance = producto["seller_sku"].ToString()
                            }
                        }
                    }
                };

                var service = new ShipService
                {
                    Timeout = 120000,
                    SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap11,
                };
                // Each call sends and logs one package on its own and keeps no count of earlier
                // packages. For a three-package shipment, the caller makes two calls, with
                // sequence numbers "2" and "3", after CreaMultiguas has sent 1.
                var reply = service.processShipment(request);

                // Cleared after the call and before logging, keeping credentials out of the stored
                // request.
                request.WebAuthenticationDetail = null;
                var c = new clsConexion();
                // One log row per package, all under the same sale_order_id and reference.
                c.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, NOW(), @source)"
                    , new MySqlConnector.MySqlParameter[] {
                      new MySqlConnector.MySqlParameter("@request_str", JsonConvert.SerializeObject(request))
                    , new MySqlConnector.MySqlParameter("@response_str", JsonConvert.SerializeObject(reply))
                    , new MySqlConnector.MySqlParameter("@purchase_order_id", reference)
                    , new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id)
                    , new MySqlConnector.MySqlParameter("@source", "Merch Fedex") }
                    , CommandType.Text);
                return reply;
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                // Same unwrapping as in Cotiza.
                string code = !string.IsNullOrEmpty(ex.Detail?.InnerText) ? ex.Detail.InnerText : ex.Message;
                throw new Exception(code);
            }
            catch (System.Net.WebException ex)
            {
                throw new Exception(ex.Message);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Files the Carta Porte waybill for a warehouse-to-customer shipment that already has a
        /// tracking number. It returns true only when the JSON reply's "status" field equals the
        /// string "200". Any exception, including parse failures in the row data or a non-JSON
        /// reply, is logged and turned into false rather than rethrown.
        /// </summary>
        public bool CreaCartaPorte(DataRow origen, DataRow destino, DataRow producto, string sale_order_id, string reference, string tracking_number)
        {
            // Created before the try so that the catch block can use it to log the failure.
            var c = new clsConexion();
            // Both log inserts run inside this try, so a failed insert is caught too. The method
            // then returns false only if the catch block's own insert succeeds.
            try
            {
                // The origin location takes warehouse_id from origen as its id, while the sender
                // name and tax ids are fixed in code and not read from the row.
                var datosDestino = new Destino()
                {
                    IdOrigen = origen["warehouse_id"].ToString(),
                    NombreRemitente = "COMERCIAL EJEMPLO",
                    RfcRemitente = "CEJ010101AB1",
                    NumRegIdTrib = "CEJ010101AB1",
                    ResidenciaFiscal = "MEX",
                    NumEstacion = "",
                    NombreEstacion = "",
                    FechaHoraSalida = "",
                };
                // Only state and postal code come from the warehouse row, through state_2 and
                // zipcode_2; the street is fixed and the numeric parts are sent as 0.
                var domicilio = new Domicilio()
                {
                    Calle = "Calle Ejemplo 100 Bodega 1",
                    NumeroExterior = 0,
                    NumeroInterior = 0,
                    Colonia = 0,
                    Localidad = "",
                    Referencia = "",
                    Municipio = 0,
                    Estado = origen["state_2"].ToString(),
                    Pais = "MEX",
                    CodigoPostal = origen["zipcode_2"].ToString(),
                };
                // The destination uses the sale order id as its id and the shipping recipient as
                // its name, with fixed tax ids.
                var datosdestinatario = new Destino()
                {
                    IdOrigen = destino["sale_order_id"].ToString(),
                    NombreDestinatario = destino["shipping_recipient"].ToString(),
                    RfcDestinatario = "XAXX010101000",
                    NumRegIdTrib = "XAXX010101000",
                    ResidenciaFiscal = "MEX",
                    NumEstacion = "",
                    NombreEstacion = "",
                    FechaHoraSalida = "",
                };

                // address1 and address2 are joined, then cut to 100 characters. For example, two
                // 60-character lines plus a space make 121 characters, which are cut to the first
                // 100.
                string direccionreceptor = destino["shipping_address1"].ToString() + " " + destino["shipping_address2"].ToString();
                if (direccionreceptor.Length > 100)
                {
                    direccionreceptor = direccionreceptor.Substring(0, 100);
                }
                // State and postal code come from the state and zipcode columns, not the shipping_
                // columns that the shipment labels use, so destino must carry both sets.
                var domiciliodestinatario = new Domicilio()
                {
                    Calle = direccionreceptor,
                    NumeroExterior = 0,
                    NumeroInterior = 0,
                    Colonia = 0,
                    Localidad = "",
                    Referencia = "",
                    Municipio = 0,
                    Estado = destino["state"].ToString(),
                    Pais = "MEX",
                    CodigoPostal = destino["zipcode"].ToString(),
                };
                // The origin entry sets only Origen and the destination entry sets only Destino;
                // the two Add calls below keep the origin first in the list.
                var ubicacion1 = new Ubicacion()
                {
                    Origen = datosDestino,
                    Domicilio = domicilio,
                };
                var ubicacion2 = new Ubicacion()
                {
                    Destino = datosdestinatario,
                    Domicilio = domiciliodestinatario,
                };
                var ubicaciones = new Ubicaciones()
                {
                    Ubicacion = new List<Ubicacion>()
                };
                ubicaciones.Ubicacion.Add(ubicacion1);
                ubicaciones.Ubicacion.Add(ubicacion2);
                // The product name is cut to 99 characters, for example 150 becomes 99, here and in
                // the return filing below.
                string descripproducto = producto["product_name"].ToString();
                if (descripproducto.Length > 99)
                {
                    descripproducto = descripproducto.Substring(0, 99);
                }


                // Cantidad goes through int.Parse, so a non-integer quantity throws and ends in the
                // catch, which returns false. The category id goes out as text.
                var mercancia1 = new Mercancia()
                {
                    BienesTransp = producto["category_id"].ToString(),
                    Descripcion = descripproducto,
                    Cantidad = int.Parse(destino["quantity"].ToString()),
                    ClaveUnidad = "H87",
                    Unidad = "Piezas",
                    Dimensiones = "",
                    MaterialPeligroso = "",
                    CveMaterialPeligroso = "",
                    Embalaje = "4G",
                    DescripEmbalaje = "Cajas de Cartón",
                    PesoEnKg = producto["weight"].ToString(),
                    ValorMercancia = destino["total_cost_tax_inc"].ToString(),
                    Moneda = "MXN",
                    FraccionArancelaria = "",
                    UuidComercioExt = "",
                };

                // Holds the same parsed quantity as Cantidad although only one Mercancia entry is
                // listed; a quantity of 3 gives 3 in both.
                var mercancias = new Mercancias()
                {
                    NumTotalMercancias = int.Parse(destino["quantity"].ToString()),
                    Mercancia = new List<Mercancia>()
                };
                mercancias.Mercancia.Add(mercancia1);

                // Guia links this filing to the shipment whose tracking number the caller passes
                // in.
                var CustomerCartaPorteDalsavel = new CustomerCartaPorteDalsavel()
                {
                    Guia = tracking_number,
                    Ubicaciones = ubicaciones,
                    Mercancias = mercancias
                };

                // This wrapper is serialized both as the POST body and as request_str in the two
                // log rows.
                var Atributos = new AtributosEnvioCartaPorteFedex()
                {
                    Comment = "",
                    CustomerCartaPorteDalsavel = CustomerCartaPorteDalsavel
                };






                // This is a plain JSON POST with no credentials attached; the result is judged
                // only by fields in the reply body.
                var client = new RestClient("https://ws.fedex.com/LAC/ServicesAPI/mx/cartaporte/customers");
                // An empty resource path posts to the client's base URL itself.
                var request = new RestRequest("", Method.POST, DataFormat.Json);
                request.AddHeader("cache-control", "no-cache");
                // The body is serialized with Newtonsoft first and then handed to AddJsonBody as a
                // string, so the property names and casing follow Newtonsoft's rules.
                request.AddJsonBody(JsonConvert.SerializeObject(Atributos));
                // RestSharp's Execute does not throw on an HTTP error or a transport failure; the
                // problem shows only in the response, whose Content is read next.
                IRestResponse response = client.Execute(request);

                // The raw body is stored verbatim as response_str in both log rows below.
                string json = response.Content;
                // parse the JSON string
                Newtonsoft.Json.Linq.JObject jObject = new Newtonsoft.Json.Linq.JObject();
                // Parse throws when the body is empty or not JSON, for example on a network
                // failure, and the catch then logs the exception message and returns false.
                jObject = Newtonsoft.Json.Linq.JObject.Parse(json);

                // Status is compared as a string; a numeric token is converted to text, so 200 and
                // "200" both match.
                string status = (string)jObject.SelectToken("status");
                // A reply without a message token gives null here, and that null is stored as
                // estatus.
                string message = (string)jObject.SelectToken("message");



                // Filed only for the outbound waybill; the return path below logs to pcg_request
                // only on exception, so a successful or rejected return filing leaves no row. The
                // message text, not the status, is what lands in estatus.
                c.EjecutaConsulta("INSERT INTO pcg_carta_porte (sale_order_id, tracking_number,customer_id, carrier_id, request_str, response_str, estatus, date_created, source, user_id) VALUES(@sale_order_id, @tracking_number,@customer_id,@carrier_id,@request_str,@response_str,@estatus,NOW(),@source,@user_id)",
                   new MySqlConnector.MySqlParameter[] {
                   new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id),
                   new MySqlConnector.MySqlParameter("@tracking_number", tracking_number),
                   new MySqlConnector.MySqlParameter("@customer_id", destino["Customer_id"].ToString()),
                   new MySqlConnector.MySqlParameter("@carrier_id", 1),
                   new MySqlConnector.MySqlParameter("@request_str", JsonConvert.SerializeObject(Atributos)),
                   new MySqlConnector.MySqlParameter("@response_str", json),
                   new MySqlConnector.MySqlParameter("estatus", message),
                   new MySqlConnector.MySqlParameter("source", "Merch Fedex - Carta Porte"),
                   new MySqlConnector.MySqlParameter("user_id", 1) },
                   CommandType.Text);
                // A second row in the general request log, with the same request and reply as the
                // carta porte row and with reference as purchase_order_id.
                c.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, NOW(), @source)"
                     , new MySqlConnector.MySqlParameter[] {
                       new MySqlConnector.MySqlParameter("@request_str", JsonConvert.SerializeObject(Atributos))
                     , new MySqlConnector.MySqlParameter("@response_str", json)
                     , new MySqlConnector.MySqlParameter("@purchase_order_id", reference)
                     , new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id)
                     , new MySqlConnector.MySqlParameter("@source", "Merch Fedex - Carta Porte") }
                     , CommandType.Text);
                // A reply with any other status, or with none (null), returns false, but only
                // after both rows have been written.
                if (status == "200")
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Records only the exception message, with an empty response, under the Carta
                // Porte source.
                c.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, NOW(), @source)"
                 , new MySqlConnector.MySqlParameter[] {
                   new MySqlConnector.MySqlParameter("@request_str", "Error al serializar Carta porte" + ex.Message)
                 , new MySqlConnector.MySqlParameter("@response_str", "")
                 , new MySqlConnector.MySqlParameter("@purchase_order_id", reference)
                 , new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id)
                 , new MySqlConnector.MySqlParameter("@source", "Merch Fedex - Carta Porte") }
                 , CommandType.Text);
                // The caller cannot tell a failure before or during the POST from a rejected
                // filing; both return false.
                return false;
            }

        }
        /// <summary>
        /// Files the Carta Porte for a return: the customer is the origin and the warehouse is the
        /// destination, mirroring CreaCartaPorte. Success needs a "status" of "200" in the JSON
        /// reply, as above.
        /// </summary>
        public bool CreaCartaPorteReturn(DataRow origen, DataRow destino, DataRow producto, string sale_order_id, string reference, string tracking_number)
        {
            // Any failure, such as a non-integer quantity, a missing column or a non-JSON reply,
            // ends in the catch and returns false, as in the outbound filing.
            try
            {
                // The origin here is the customer: the sale order id serves as its id and the
                // shipping recipient as the sender, with fixed tax ids.
                var datosDestino = new Destino()
                {
                    IdOrigen = destino["sale_order_id"].ToString(),
                    NombreRemitente = destino["shipping_recipient"].ToString(),
                    RfcRemitente = "XAXX010101000",
                    NumRegIdTrib = "XAXX010101000",
                    ResidenciaFiscal = "MEX",
                    NumEstacion = "",
                    NombreEstacion = "",
                    FechaHoraSalida = "",
                };
                // Built the same way as the outbound destination street: address1 and address2, cut
                // to 100 characters.
                string direccionreceptor = destino["shipping_address1"].ToString() + " " + destino["shipping_address2"].ToString();
                if (direccionreceptor.Length > 100)
                {
                    direccionreceptor = direccionreceptor.Substring(0, 100);
                }
                // Customer state and postal code come from the state and zipcode columns, as in
                // the outbound destination.
                var domicilio = new Domicilio()
                {
                    Calle = direccionreceptor,
                    NumeroExterior = 0,
                    NumeroInterior = 0,
                    Colonia = 0,
                    Localidad = "",
                    Referencia = "",
                    Municipio = 0,
                    Estado = destino["state"].ToString(),
                    Pais = "MEX",
                    CodigoPostal = destino["zipcode"].ToString(),
                };
                // The destination is the warehouse, identified by warehouse_id, with the same
                // fixed name and tax ids the outbound filing uses for its sender.
                var datosdestinatario = new Destino()
                {
                    IdOrigen = origen["warehouse_id"].ToString(),
                    NombreDestinatario = "COMERCIAL EJEMPLO",
                    RfcDestinatario = "CEJ010101AB1",
                    NumRegIdTrib = "CEJ010101AB1",
                    ResidenciaFiscal = "MEX",
                    NumEstacion = "",
                    NombreEstacion = "",
                    FechaHoraSalida = "",
                };
                // The same fixed street and warehouse state_2 and zipcode_2 as the outbound
                // origin.
                var domiciliodestinatario = new Domicilio()
                {

                    Calle = "Calle Ejemplo 100 Bodega 1",
                    NumeroExterior = 0,
                    NumeroInterior = 0,
                    Colonia = 0,
                    Localidad = "",
                    Referencia = "",
                    Municipio = 0,
                    Estado = origen["state_2"].ToString(),
                    Pais = "MEX",
                    CodigoPostal = origen["zipcode_2"].ToString(),
                };
                // The origin stays first and the destination second, as in the outbound list; only
                // what each entry describes is swapped.
                var ubicacion1 = new Ubicacion()
                {
                    Origen = datosDestino,
                    Domicilio = domicilio,
                };
                var ubicacion2 = new Ubicacion()
                {
                    Destino = datosdestinatario,
                    Domicilio = domiciliodestinatario,
                };
                var ubicaciones = new Ubicaciones()
                {
                    Ubicacion = new List<Ubicacion>()
                };
                ubicaciones.Ubicacion.Add(ubicacion1);
                ubicaciones.Ubicacion.Add(ubicacion2);

                // Cut to 99 characters, as in the outbound filing.
                string descripproducto = producto["product_name"].ToString();
                if (descripproducto.Length > 99)
                {
                    descripproducto = descripproducto.Substring(0, 99);
                }

                // Quantity, weight and declared value are read from the same columns as in the
                // outbound filing, so the return declares the same figures as the outbound
                // waybill.
                var mercancia1 = new Mercancia()
                {
                    BienesTransp = producto["category_id"].ToString(),
                    Descripcion = descripproducto,
                    Cantidad = int.Parse(destino["quantity"].ToString()),
                    ClaveUnidad = "H87",
                    Unidad = "Piezas",
                    Dimensiones = "",
                    MaterialPeligroso = "",
                    CveMaterialPeligroso = "",
                    Embalaje = "4G",
                    DescripEmbalaje = "Cajas de Cartón",
                    PesoEnKg = producto["weight"].ToString(),
                    ValorMercancia = destino["total_cost_tax_inc"].ToString(),
                    Moneda = "MXN",
                    FraccionArancelaria = "",
                    UuidComercioExt = "",
                };

                var mercancias = new Mercancias()
                {
                    NumTotalMercancias = int.Parse(destino["quantity"].ToString()),
                    Mercancia = new List<Mercancia>()
                };
                mercancias.Mercancia.Add(mercancia1);

                var CustomerCartaPorteDalsavel = new CustomerCartaPorteDalsavel()
                {
                    Guia = tracking_number,
                    Ubicaciones = ubicaciones,
                    Mercancias = mercancias
                };

                var Atributos = new AtributosEnvioCartaPorteFedex()
                {
                    Comment = "",
                    CustomerCartaPorteDalsavel = CustomerCartaPorteDalsavel
                };

                // The same POST as in the outbound filing: same base URL, header and
                // Newtonsoft-serialized body.
                var client = new RestClient("https://ws.fedex.com/LAC/ServicesAPI/mx/cartaporte/customers");
                var request = new RestRequest("", Method.POST, DataFormat.Json);
                request.AddHeader("cache-control", "no-cache");
                request.AddJsonBody(JsonConvert.SerializeObject(Atributos));
                IRestResponse response = client.Execute(request);

                // The body is not stored anywhere; only its status field decides the result.
                string json = response.Content;
                // parse the JSON string
                Newtonsoft.Json.Linq.JObject jObject = new Newtonsoft.Json.Linq.JObject();
                // An empty or non-JSON body throws here and ends in the catch.
                jObject = Newtonsoft.Json.Linq.JObject.Parse(json);

                string status = (string)jObject.SelectToken("status");
                if (status == "200")
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // The return filing opens its connection only here, which makes this exception
                // path its only log write.
                var c = new clsConexion();
                // If this insert throws, the exception leaves the method instead of false being
                // returned.
                c.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, NOW(), @source)"
                 , new MySqlConnector.MySqlParameter[] {
                   new MySqlConnector.MySqlParameter("@request_str", "Error al serializar Carta porte" + ex.Message)
                 , new MySqlConnector.MySqlParameter("@response_str", "")
                 , new MySqlConnector.MySqlParameter("@purchase_order_id", reference)
                 , new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id)
                 , new MySqlConnector.MySqlParameter("@source", "Merch Fedex - Carta Porte") }
                 , CommandType.Text);
                return false;
            }

        }
    }
}
