-- Configuración que apunta el código a los servicios de stubs/Outside; se carga después de db/schema.sql.

-- [issue 4] Mercado Libre: el token del vendedor que el sustituto de api.mercadolibre.com acepta.
INSERT INTO m_configuration (name, value) VALUES ('MLM_ACCESS_TOKEN_TOML', 'APP_USR-158689680-local')
  ON DUPLICATE KEY UPDATE value = VALUES(value);
