-- Configuración que apunta el código a los servicios de stubs/Outside; se carga después de db/schema.sql.

-- Elektra: el token del vendedor que acepta el servicio y la base de pedidos.
INSERT INTO m_configuration (name, value) VALUES
  ('ENDPOINT_EK_TOKEN', 'ek-token-vendedor-local'),
  ('ENDPOINT_EK_ORDERS', 'https://elektra.mysellercenter.com/sellercenter/api/v1/orders/')
ON DUPLICATE KEY UPDATE value = VALUES(value);

-- Recepción de paquetes devueltos: FedEx (token OAuth y rastreo) y evidencias de Estafeta
INSERT IGNORE INTO m_configuration_apis (nombreEndpoint, url, method_type, header_key, header_values, params_key, params_values, body_template, body_key, class_response, activo) VALUES
  ('ENDPOINT_TOKEN_FEDEX', 'http://127.0.0.1/fedex/oauth/token', 'POST', NULL, NULL,
   'grant_type|client_id|client_secret', 'client_credentials|merchant-fedex|merchant-fedex-secreto', NULL, NULL, NULL, 1),
  ('ENDPOINT_FEDEX_TRACKING', 'http://127.0.0.1/fedex/track/v1/trackingnumbers', 'POST', 'Authorization|Content-Type', 'Bearer sin-token|application/json',
   NULL, NULL, '{"trackingInfo":[{"trackingNumberInfo":{"trackingNumber":#trackingNumber}}]}', '#trackingNumber', NULL, 1),
  ('ENDPOINT_EVIDENCE_EA', NULL, 'POST', 'apikey', 'merchant-estafeta-llave', 'shipmentIndex', '', NULL, NULL, NULL, 1);

INSERT INTO carrier_credentials (carrier_name, title, value) VALUES ('ESTAFETA', 'UrlEvidence', 'http://127.0.0.1/estafeta/evidencias')
  ON DUPLICATE KEY UPDATE value = VALUES(value);

-- Walmart, Shein y Amazon: la etiqueta de Walmart, la API abierta de Shein con la llave del vendedor, y el
-- token y la confirmación de envíos de Amazon con la aplicación del vendedor.
INSERT INTO m_configuration (name, value) VALUES
  ('ENDPOINT_WM_PANGEA_LABEL', 'https://marketplace.walmartapis.com/v3/pangea/label/'),
  ('ENDPOINT_BASE_SHEIN', 'http://127.0.0.1'),
  ('SHEIN_OPENKEY_ID', 'shein-openkey-local'),
  ('SHEIN_SECRETKEY', 'shein-secreto-local'),
  ('ENPOINT-API-TOKEN-AMZ', 'http://127.0.0.1/auth/o2/token'),
  ('ENDPOINT_AMZ_CONFIRM', 'http://127.0.0.1/orders/v0/orders/@orderId/shipmentConfirmation'),
  ('client_id_AMZ', 'amzn1.application-oa2-client.local'),
  ('client_secret_AMZ', 'amzn-secreto-local'),
  ('token_AMZ', 'Atzr|refresh-local')
ON DUPLICATE KEY UPDATE value = VALUES(value);

-- Redpack (token y guías) en el stand-in
INSERT INTO m_configuration (name, value) VALUES
  ('ACCES-TOKEN-URL-REDPACK', 'http://127.0.0.1/redpack/oauth/token'),
  ('ENPOINT-GETLABE-REDPACK', 'http://127.0.0.1/redpack/guias')
ON DUPLICATE KEY UPDATE value = VALUES(value);

-- Tiendas Shopify (una ruta por tienda con su token), Dramelio (token y confirmación) y Home Depot (DSCO).
INSERT INTO m_configuration (name, value) VALUES
  ('ENDPOINT_SHOPIFY_NF', 'http://127.0.0.1/shopify/brivanex/admin/api/2024-01/'),
  ('ACCESS_TOKEN_SHOPIFY_NF', 'shpat-brivanex-local'),
  ('ENDPOINT_SHOPIFY_JM', 'http://127.0.0.1/shopify/fenvoria/admin/api/2024-01/'),
  ('ACCESS_TOKEN_SHOPIFY_JM', 'shpat-fenvoria-local'),
  ('ENDPOINT_SHOPIFY_HZ', 'http://127.0.0.1/shopify/soltevia/admin/api/2024-01/'),
  ('ACCESS_TOKEN_SHOPIFY_HZ', 'shpat-soltevia-local'),
  ('ENDPOINT_SHOPIFY_LM', 'http://127.0.0.1/shopify/lemurkids/admin/api/2024-01/'),
  ('ACCESS_TOKEN_SHOPIFY_LM', 'shpat-lemurkids-local'),
  ('ENDPOINT_SHOPIFY_AK', 'http://127.0.0.1/shopify/dordevio/admin/api/2024-01/'),
  ('ACCESS_TOKEN_SHOPIFY_AK', 'shpat-dordevio-local'),
  ('ENDPOINT_SHOPIFY_GK', 'http://127.0.0.1/shopify/ralverix/admin/api/2024-01/'),
  ('ACCESS_TOKEN_SHOPIFY_GK', 'shpat-ralverix-local'),
  ('ENDPOINT_SHOPIFY_CT', 'http://127.0.0.1/shopify/telrizo/admin/api/2024-01/'),
  ('ACCESS_TOKEN_SHOPIFY_CT', 'shpat-telrizo-local'),
  ('USERNAME_DRAMELIO', 'merchant-dramelio'),
  ('PASSWORD_DRAMELIO', 'dramelio-clave-local'),
  ('AUTHORIZATION_DRAMELIO', 'Basic ZHJhbWVsaW8tYXBwOmxvY2Fs'),
  ('ENDPOINT_DRAMELIO_URL', 'http://127.0.0.1/dramelio/oauth/token?grant_type=password&username=@user&password=@password'),
  ('ENDPOINT_DRAMELIO_CONFIRM', 'http://127.0.0.1/dramelio/api/orders/@order_id/ship'),
  ('AUTHORIZATION_HOME_DEPOT', 'dsco-token-local'),
  ('ENDPOINT_HOME_DEPOT_CONFIRM', 'http://127.0.0.1/dsco/api/v3/order/shipment')
ON DUPLICATE KEY UPDATE value = VALUES(value);

-- Código Envío (Moova: llave, aplicaciones y envíos), iEnvios (cotización, guía y estatus) y Tres Guerras.
INSERT INTO m_configuration (name, value) VALUES
  ('AUTHORIZATION_MOVA', 'moova-llave-local'),
  ('APPID_MOVA', 'moova-app-cotiza'),
  ('APPID_MOVA_CREA', 'moova-app-envios'),
  ('URL_CREA_MOVA', 'https://api-prod.moova.io/b2b/shippings'),
  ('ENDPOINT_iENVIOSQUOTE', 'https://ienvios.app/api/cotizacion'),
  ('ENDPOINT_iENVIOSLabel', 'https://ienvios.app/api/guia'),
  ('ENDPOINT_iENVIOSStatus', 'https://ienvios.app/api/estatus'),
  ('USERNAME_TRES_GUERRAS', 'merchant-3g'),
  ('PASSWORD_TRES_GUERRAS', '3g-clave-local'),
  ('ENDPOINT_TRES_GUERRAS_QUOTE', 'http://127.0.0.1/tresguerras/api/cotizador')
ON DUPLICATE KEY UPDATE value = VALUES(value);

-- Mercado Libre: el token del vendedor que el sustituto de api.mercadolibre.com acepta.
INSERT INTO m_configuration (name, value) VALUES ('MLM_ACCESS_TOKEN_TOML', 'APP_USR-158689680-local')
  ON DUPLICATE KEY UPDATE value = VALUES(value);

-- Liverpool (logística) y Total Play
INSERT INTO m_configuration (name, value) VALUES
  ('ENPOINT-LP', 'http://127.0.0.1/liverpool/logistica/guias'),
  ('LIVERPOOL-TOKEN', 'lp-logistica-llave-local'),
  ('ENPOINT_ACCESS_TOKEN_TOTALPLAY', 'tp-llave-local')
ON DUPLICATE KEY UPDATE value = VALUES(value);
