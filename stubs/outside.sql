-- Configuración que apunta el código a los servicios de stubs/Outside; se carga después de db/schema.sql.

-- [issue 6, Claro/Sears/Elektra/Linio] Elektra: el token del vendedor que acepta el servicio y la base de pedidos.
INSERT INTO m_configuration (name, value) VALUES
  ('ENDPOINT_EK_TOKEN', 'ek-token-vendedor-local'),
  ('ENDPOINT_EK_ORDERS', 'https://elektra.mysellercenter.com/sellercenter/api/v1/orders/')
ON DUPLICATE KEY UPDATE value = VALUES(value);

-- [issue 10] Redpack (token y guías) en el stand-in
INSERT INTO m_configuration (name, value) VALUES
  ('ACCES-TOKEN-URL-REDPACK', 'http://127.0.0.1/redpack/oauth/token'),
  ('ENPOINT-GETLABE-REDPACK', 'http://127.0.0.1/redpack/guias')
ON DUPLICATE KEY UPDATE value = VALUES(value);
