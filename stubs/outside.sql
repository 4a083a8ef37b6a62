-- Configuración que apunta el código a los servicios de stubs/Outside; se carga después de db/schema.sql.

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
