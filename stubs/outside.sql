-- Configuración que apunta el código a los servicios de stubs/Outside; se carga después de db/schema.sql.

-- [issue 6, Claro/Sears/Elektra/Linio] Elektra: el token del vendedor que acepta el servicio y la base de pedidos.
INSERT INTO m_configuration (name, value) VALUES
  ('ENDPOINT_EK_TOKEN', 'ek-token-vendedor-local'),
  ('ENDPOINT_EK_ORDERS', 'https://elektra.mysellercenter.com/sellercenter/api/v1/orders/')
ON DUPLICATE KEY UPDATE value = VALUES(value);
-- [issue 3] FedEx (token OAuth y rastreo) y evidencias de Estafeta
INSERT IGNORE INTO m_configuration_apis (nombreEndpoint, url, method_type, header_key, header_values, params_key, params_values, body_template, body_key, class_response, activo) VALUES
  ('ENDPOINT_TOKEN_FEDEX', 'http://127.0.0.1/fedex/oauth/token', 'POST', NULL, NULL,
   'grant_type|client_id|client_secret', 'client_credentials|merchant-fedex|merchant-fedex-secreto', NULL, NULL, NULL, 1),
  ('ENDPOINT_FEDEX_TRACKING', 'http://127.0.0.1/fedex/track/v1/trackingnumbers', 'POST', 'Authorization|Content-Type', 'Bearer sin-token|application/json',
   NULL, NULL, '{"trackingInfo":[{"trackingNumberInfo":{"trackingNumber":#trackingNumber}}]}', '#trackingNumber', NULL, 1),
  ('ENDPOINT_EVIDENCE_EA', NULL, 'POST', 'apikey', 'merchant-estafeta-llave', 'shipmentIndex', '', NULL, NULL, NULL, 1);

INSERT INTO carrier_credentials (carrier_name, title, value) VALUES ('ESTAFETA', 'UrlEvidence', 'http://127.0.0.1/estafeta/evidencias')
  ON DUPLICATE KEY UPDATE value = VALUES(value);
-- [issue 6, Walmart/Shein/Amazon] La etiqueta de Walmart, la API abierta de Shein con la llave del vendedor, y el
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

-- [issue 10] Redpack (token y guías) en el stand-in
INSERT INTO m_configuration (name, value) VALUES
  ('ACCES-TOKEN-URL-REDPACK', 'http://127.0.0.1/redpack/oauth/token'),
  ('ENPOINT-GETLABE-REDPACK', 'http://127.0.0.1/redpack/guias')
ON DUPLICATE KEY UPDATE value = VALUES(value);
