-- [issue 10] Redpack (token y guías) en el stand-in
INSERT INTO m_configuration (name, value) VALUES
  ('ACCES-TOKEN-URL-REDPACK', 'http://127.0.0.1/redpack/oauth/token'),
  ('ENPOINT-GETLABE-REDPACK', 'http://127.0.0.1/redpack/guias')
ON DUPLICATE KEY UPDATE value = VALUES(value);
