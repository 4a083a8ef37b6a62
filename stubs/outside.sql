-- Filas de configuración que apuntan el código a los stand-ins de stubs/Outside.

-- [issue 7] Tiendas Shopify (una ruta por tienda con su token), Dramelio (token y confirmación) y Home Depot (DSCO).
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

-- [issue 8] Código Envío (Moova: llave, aplicaciones y envíos), iEnvios (cotización, guía y estatus) y Tres Guerras.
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
