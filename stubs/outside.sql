-- Filas de configuración que apuntan el código a los stand-ins de stubs/Outside.

-- [issue 5] Liverpool (logística) y Total Play
INSERT INTO m_configuration (name, value) VALUES
  ('ENPOINT-LP', 'http://127.0.0.1/liverpool/logistica/guias'),
  ('LIVERPOOL-TOKEN', 'lp-logistica-llave-local'),
  ('ENPOINT_ACCESS_TOKEN_TOTALPLAY', 'tp-llave-local')
ON DUPLICATE KEY UPDATE value = VALUES(value);
