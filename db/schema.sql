-- Esquema de la base merchantu, que se crea vacía antes de cargar este archivo.
-- Primero la configuración y las tablas que comparten varias partes del programa; luego una sección por parte con
-- las tablas, vistas, procedimientos y renglones que leen y escriben sus trabajos.

-- Los nombres con acento (SP_InsertPälletHeader, textos del catálogo) requieren utf8mb4 en la carga.
SET NAMES utf8mb4;

-- Configuración (m_configuration: valores sueltos; m_configuration_apis: endpoints con sus encabezados y parámetros)

CREATE TABLE m_configuration (
  id    INT NOT NULL AUTO_INCREMENT,
  name  VARCHAR(100) NOT NULL,
  value TEXT NULL,
  PRIMARY KEY (id),
  UNIQUE KEY ux_m_configuration_name (name)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE m_configuration_apis (
  id             INT NOT NULL AUTO_INCREMENT,
  nombreEndpoint VARCHAR(100) NOT NULL,
  url            VARCHAR(500) NULL,
  method_type    VARCHAR(10) NULL,
  header_key     TEXT NULL,
  header_values  TEXT NULL,
  params_key     TEXT NULL,
  params_values  TEXT NULL,
  body_template  TEXT NULL,
  body_key       TEXT NULL,
  class_response VARCHAR(200) NULL,
  activo         TINYINT NOT NULL DEFAULT 1,
  PRIMARY KEY (id),
  KEY ix_m_configuration_apis_nombre (nombreEndpoint)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Tablas compartidas: usuarios, productos, pedidos y sus partidas, clientes, paqueterías, almacenes, guías y la
-- bitácora de peticiones a servicios externos.

-- Usuarios. repair_role marca a quién lista SP_RMA_GetRepairers: 1 reparador, 2 mesa de trabajo.
CREATE TABLE `user` (
  user_id     INT NOT NULL AUTO_INCREMENT,
  user_name   VARCHAR(100) NOT NULL,
  email       VARCHAR(150) NULL,
  repair_role TINYINT NULL,
  active      TINYINT NOT NULL DEFAULT 1,
  PRIMARY KEY (user_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- EnviaAF busca la categoría del producto por seller_sku o reference.
CREATE TABLE product (
  product_id        INT NOT NULL AUTO_INCREMENT,
  seller_sku        VARCHAR(100) NOT NULL,
  codebar           VARCHAR(100) NULL,
  name              VARCHAR(255) NOT NULL,
  provider          VARCHAR(150) NULL,
  reference         VARCHAR(100) NULL,
  product_name      VARCHAR(255) NULL,
  category_id       INT NULL,
  supplier_id       INT NULL,
  weight            DECIMAL(10,2) NULL,
  height            DECIMAL(10,2) NULL,
  width             DECIMAL(10,2) NULL,
  length            DECIMAL(10,2) NULL,
  is_kit            TINYINT NOT NULL DEFAULT 0,
  product_real_cost DECIMAL(12,2) NULL,
  PRIMARY KEY (product_id),
  KEY ix_product_seller_sku (seller_sku),
  KEY ix_product_codebar (codebar)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE sale_order_header (
  sale_order_id          INT NOT NULL AUTO_INCREMENT,
  reference_order_number VARCHAR(100) NULL,
  tracking_number        VARCHAR(100) NULL,
  date_add               DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  shipping_status        VARCHAR(100) NULL,
  shipment_provider      VARCHAR(100) NULL,
  customer_id            INT NULL,
  carrier_id             INT NULL,
  count_items            INT NULL DEFAULT 1,
  shipping_type          VARCHAR(50) NULL,
  sale_order_type_id     INT NULL,
  shipping_id_number     VARCHAR(100) NULL,
  user_id                INT NULL,
  payment_id             INT NULL,
  sale_order_status_id   INT NULL,
  shipping_recipient     VARCHAR(255) NULL,
  shipping_address1      VARCHAR(255) NULL,
  shipping_address2      VARCHAR(255) NULL,
  shipping_city          VARCHAR(100) NULL,
  shipping_zipcode       VARCHAR(10) NULL,
  shipping_phone         VARCHAR(50) NULL,
  shipping_cost          DECIMAL(12,2) NULL,
  comments               TEXT NULL,
  linio_order_number     VARCHAR(100) NULL,
  ml_order_number        VARCHAR(100) NULL,
  shipping_substatus     VARCHAR(50) NULL,
  status_split_carrito   TINYINT NOT NULL DEFAULT 0,
  pack_id                VARCHAR(50) NULL,
  shipping_state         VARCHAR(100) NULL,
  shippinig_statecode    VARCHAR(10) NULL,
  shipping_neighborhood  VARCHAR(150) NULL,
  shipping_municipality  VARCHAR(150) NULL,
  total_cost_tax_inc     DECIMAL(12,2) NULL,
  PRIMARY KEY (sale_order_id),
  KEY ix_soh_reference (reference_order_number),
  KEY ix_soh_tracking (tracking_number)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE sale_order_detail (
  sale_order_detail_id INT NOT NULL AUTO_INCREMENT,
  sale_order_id        INT NOT NULL,
  product_id           INT NOT NULL,
  quantity             INT NOT NULL DEFAULT 1,
  combination          VARCHAR(100) NULL,
  unit_price_tax_inc   DECIMAL(12,2) NULL,
  sale_order_status_id INT NULL,
  PRIMARY KEY (sale_order_detail_id),
  KEY ix_sod_sale_order (sale_order_id),
  KEY ix_sod_product (product_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE customer (
  customer_id       INT NOT NULL AUTO_INCREMENT,
  customer_name     VARCHAR(255) NULL,
  customer_phone    VARCHAR(50) NULL,
  customer_address1 VARCHAR(255) NULL,
  customer_address2 VARCHAR(255) NULL,
  customer_address3 VARCHAR(255) NULL,
  customer_taxid    VARCHAR(20) NULL,
  grouptype         VARCHAR(50) NULL,
  PRIMARY KEY (customer_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE sale_order_status (
  sale_order_status_id INT NOT NULL AUTO_INCREMENT,
  status_name          VARCHAR(100) NULL,
  PRIMARY KEY (sale_order_status_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE sale_order_payment_list (
  payment_id   INT NOT NULL AUTO_INCREMENT,
  payment_name VARCHAR(100) NULL,
  PRIMARY KEY (payment_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Paqueterías: tracking_url lleva #tracking donde va la guía; lo leen Mercado Libre (URLTraking), Dramelio, Total Play
-- y Liverpool.
CREATE TABLE carrier (
  carrier_id   INT NOT NULL AUTO_INCREMENT,
  carrier_name VARCHAR(100) NULL,
  tracking_url VARCHAR(500) NULL,
  active       TINYINT NOT NULL DEFAULT 1,
  PRIMARY KEY (carrier_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE warehouse (
  warehouse_id      INT NOT NULL AUTO_INCREMENT,
  reference         VARCHAR(100) NULL,
  active            TINYINT NOT NULL DEFAULT 1,
  warehouse_type_id INT NULL,
  company           VARCHAR(150) NULL,
  contact_name      VARCHAR(150) NULL,
  contact_email     VARCHAR(150) NULL,
  contact_phone     VARCHAR(50) NULL,
  address_1         VARCHAR(255) NULL,
  address_2         VARCHAR(255) NULL,
  state             VARCHAR(100) NULL,
  country           VARCHAR(100) NULL,
  zipcode           VARCHAR(10) NULL,
  city              VARCHAR(100) NULL,
  PRIMARY KEY (warehouse_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE zipcode_state (
  zipcode VARCHAR(10) NOT NULL,
  state   VARCHAR(100) NULL,
  PRIMARY KEY (zipcode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Guía creada con su costo (Cotizaciones.ShippingLabelInfo_addlog).
CREATE TABLE shipping_label_info (
  id              INT NOT NULL AUTO_INCREMENT,
  sale_order_id   INT NOT NULL,
  tracking_number VARCHAR(100) NULL,
  carrier_name    VARCHAR(100) NULL,
  service_type    VARCHAR(100) NULL,
  shipment_cost   DECIMAL(12,2) NULL,
  shipment_type   INT NULL,
  user_id         INT NULL,
  date_created    DATETIME NULL,
  PRIMARY KEY (id),
  KEY ix_shipping_label_info_so (sale_order_id),
  KEY ix_shipping_label_info_tracking (tracking_number)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Guías de una orden con su PDF en base64 (SaleOrderTrackingNumber_addlog). clsPDF inserta sin label_type y
-- mdlLiverpool lee las de label_type = 1 (la etiqueta), así que 1 es el valor de omisión.
CREATE TABLE sale_order_tracking_number (
  id              INT NOT NULL AUTO_INCREMENT,
  sale_order_id   INT NOT NULL,
  tracking_number VARCHAR(100) NULL,
  tracking_base64 LONGTEXT NULL,
  label_type      INT NOT NULL DEFAULT 1,
  date_created    DATETIME NULL,
  PRIMARY KEY (id),
  KEY ix_sotn_so (sale_order_id),
  KEY ix_sotn_tracking (tracking_number)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Bitácora de peticiones a servicios externos: paqueterías (Crea_Guia, Get_Label_Moova, clsFedex, clsMultiRedpack)
-- y marketplaces.
CREATE TABLE pcg_request (
  id                INT NOT NULL AUTO_INCREMENT,
  request_str       LONGTEXT NULL,
  response_str      LONGTEXT NULL,
  purchase_order_id VARCHAR(100) NULL,
  sale_order_id     INT NULL,
  date_created      DATETIME NULL,
  source            VARCHAR(100) NULL,
  user_id           INT NULL,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Reparaciones y tarimas (WarehouseRepairModule*, RepairsRepository, PalletRepository)

-- Costos agregados a un producto; el último (mayor id_costo) es el vigente.
CREATE TABLE product_cost (
  id_costo     INT NOT NULL AUTO_INCREMENT,
  product_id   INT NOT NULL,
  cost         DECIMAL(12,2) NOT NULL,
  date_created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id_costo),
  KEY ix_product_cost_product (product_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Estatus de reparación (encabezado y detalle). 3 = Terminado: la opción 3 y la 7 de SP_RMA_CRUD2 lo envían.
CREATE TABLE repair_status (
  status_id   INT NOT NULL,
  status_name VARCHAR(50) NOT NULL,
  PRIMARY KEY (status_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Razones. SP_RMA_GetReasons pone delante el renglón 0 "- Seleccione razón -", que la pantalla rechaza.
CREATE TABLE repair_reason (
  id              INT NOT NULL,
  reason_category VARCHAR(100) NOT NULL,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Ubicaciones destino. La pantalla fija los id por el texto: Stock 1, Scrap 9, Devoluciones Segunda 10.
CREATE TABLE repair_location_type (
  id            INT NOT NULL,
  location_name VARCHAR(100) NOT NULL,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Encabezado de reparación: un batch. repairer_id/workbench_id/date_assigned son los de la última asignación.
CREATE TABLE repairs (
  repair_id     INT NOT NULL AUTO_INCREMENT,
  pallet_id     INT NULL,
  batch         VARCHAR(50) NOT NULL,
  status_id     INT NOT NULL DEFAULT 1,
  user_id       INT NOT NULL,
  repairer_id   INT NULL,
  workbench_id  INT NULL,
  date_created  DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  date_assigned DATETIME NULL,
  date_end      DATETIME NULL,
  PRIMARY KEY (repair_id),
  KEY ix_repairs_batch (batch),
  KEY ix_repairs_pallet (pallet_id),
  KEY ix_repairs_date_created (date_created)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Artículos de una reparación. repaired es TINYINT sin (1): con TINYINT(1) el conector devolvería
-- True/False y la pantalla compara el texto con "0".
CREATE TABLE repairs_detail (
  id               INT NOT NULL AUTO_INCREMENT,
  repair_id        INT NOT NULL,
  sale_order_id    INT NULL,
  product_id       INT NULL,
  part1_id         INT NULL,
  part2_id         INT NULL,
  part3_id         INT NULL,
  status_id        INT NOT NULL DEFAULT 1,
  repaired         TINYINT NULL,
  repairer_id      INT NULL,
  workbench_id     INT NULL,
  reason_id        INT NULL,
  location_type_id INT NULL,
  comment          VARCHAR(1000) NULL,
  date_created     DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  date_assigned    DATETIME NULL,
  date_end         DATETIME NULL,
  PRIMARY KEY (id),
  KEY ix_repairs_detail_repair (repair_id),
  KEY ix_repairs_detail_sale_order (sale_order_id),
  CONSTRAINT fk_repairs_detail_repair FOREIGN KEY (repair_id) REFERENCES repairs (repair_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Tarimas. PalletRepository siempre envía 6 y 34 como primer y último argumento del encabezado;
-- se guardan tal cual en warehouse_id y status_id.
CREATE TABLE pallet_header (
  id           INT NOT NULL AUTO_INCREMENT,
  warehouse_id INT NULL,
  batch        VARCHAR(50) NOT NULL,
  user_id      INT NULL,
  workbench_id INT NULL,
  status_id    INT NULL,
  date_created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id),
  UNIQUE KEY ux_pallet_header_batch (batch)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE pallet_detail (
  id           INT NOT NULL AUTO_INCREMENT,
  pallet_id    INT NOT NULL,
  codebar      VARCHAR(100) NULL,
  product_id   INT NULL,
  seller_sku   VARCHAR(100) NULL,
  provider     VARCHAR(150) NULL,
  quantity     INT NOT NULL DEFAULT 1,
  id_costo     INT NULL,
  ultimo_costo DECIMAL(12,2) NULL,
  product_name VARCHAR(255) NULL,
  date_created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id),
  KEY ix_pallet_detail_pallet (pallet_id),
  CONSTRAINT fk_pallet_detail_header FOREIGN KEY (pallet_id) REFERENCES pallet_header (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

INSERT INTO repair_status (status_id, status_name) VALUES
  (1, 'Pendiente'),
  (2, 'En proceso'),
  (3, 'Terminado');

INSERT INTO repair_reason (id, reason_category) VALUES
  (1, 'No enciende'),
  (2, 'Pantalla dañada'),
  (3, 'Falla de funcionamiento'),
  (4, 'Piezas o accesorios faltantes'),
  (5, 'Daño estético'),
  (6, 'Empaque dañado'),
  (7, 'Sin falla'),
  (8, 'Otro');

INSERT INTO repair_location_type (id, location_name) VALUES
  (1, 'Stock'),
  (9, 'Scrap'),
  (10, 'Devoluciones Segunda');

DELIMITER $$

-- Todos los argumentos llegan como texto (salvo la opción); '' equivale a NULL.
--  1 crea la reparación (batch, user_id[, pallet_id]) y devuelve su id en la columna 0
--  2 artículos de la reparación (repair_id; batch si no hay repair_id), 22 columnas en el orden de la rejilla
--  3 termina un artículo: status_id, repairer_id, workbench_id, reason_id, comments,
--    product_id = ubicación, part1_id = reparado '1'/'0', detail_id
--  4 agrega un artículo: repair_id, sale_order_id, product_id
--  5 tiempo corrido de la reparación (TIME) en la columna 0
--  6 tiempo promedio de los artículos terminados, columna avgTime (repair_id; batch si no hay repair_id)
--  7 cierra el batch: status_id (3) y fecha de término
--  8 corrige un artículo: mismos campos que la 3 sin cambiar estatus ni fechas
-- 11 artículo por pallet_id y detail_id, con sale_order_id y seller_sku (EndRepairByCodebar)
CREATE PROCEDURE SP_RMA_CRUD2(
  IN var_option        INT,
  IN var_pallet_id     VARCHAR(255),
  IN var_batch         VARCHAR(255),
  IN var_status_id     VARCHAR(255),
  IN var_user_id       VARCHAR(255),
  IN var_date_created  VARCHAR(255),
  IN var_date_assigned VARCHAR(255),
  IN var_date_end      VARCHAR(255),
  IN var_repair_id     VARCHAR(255),
  IN var_sale_order_id VARCHAR(255),
  IN var_product_id    VARCHAR(255),
  IN var_part1_id      VARCHAR(255),
  IN var_part2_id      VARCHAR(255),
  IN var_part3_id      VARCHAR(255),
  IN var_reason_id     VARCHAR(255),
  IN var_comments      TEXT,
  IN var_repairer_id   VARCHAR(255),
  IN var_workbench_id  VARCHAR(255),
  IN var_detail_id     VARCHAR(255))
BEGIN
  DECLARE v_pallet_id    INT DEFAULT NULLIF(TRIM(var_pallet_id), '');
  DECLARE v_batch        VARCHAR(50) DEFAULT NULLIF(TRIM(var_batch), '');
  DECLARE v_status_id    INT DEFAULT NULLIF(TRIM(var_status_id), '');
  DECLARE v_user_id      INT DEFAULT NULLIF(TRIM(var_user_id), '');
  DECLARE v_repair_id    INT DEFAULT NULLIF(TRIM(var_repair_id), '');
  DECLARE v_detail_id    INT DEFAULT NULLIF(TRIM(var_detail_id), '');
  DECLARE v_repairer_id  INT DEFAULT NULLIF(TRIM(var_repairer_id), '');
  DECLARE v_workbench_id INT DEFAULT NULLIF(TRIM(var_workbench_id), '');
  DECLARE v_reason_id    INT DEFAULT NULLIF(TRIM(var_reason_id), '');
  DECLARE v_comment      VARCHAR(1000) DEFAULT NULLIF(var_comments, '');

  CASE var_option
    WHEN 1 THEN
      INSERT INTO repairs (pallet_id, batch, status_id, user_id, date_created)
      VALUES (v_pallet_id, v_batch, COALESCE(v_status_id, 1), v_user_id, NOW());
      SELECT LAST_INSERT_ID() AS repair_id;

    WHEN 2 THEN
      SELECT rd.id                 AS _detail_id,
             rd.repair_id          AS _repair_id,
             r.pallet_id           AS _pallet_id,
             r.batch               AS _batch,
             rd.sale_order_id      AS _sale_order_id,
             rd.product_id         AS _product_id,
             p.seller_sku          AS _seller_sku,
             p.name                AS _description,
             COALESCE(uc.user_name, CONVERT(r.user_id, CHAR)) AS _user_name,
             ur.user_name          AS _repairer_name,
             uw.user_name          AS _workbench_name,
             rd.part1_id           AS _part1_id,
             rd.part2_id           AS _part2_id,
             rd.part3_id           AS _part3_id,
             s.status_name         AS _status_name,
             rd.date_created       AS _date_created,
             rd.date_assigned      AS _date_assigned,
             rd.date_end           AS _date_end,
             rr.reason_category    AS _reason,
             lt.location_name      AS _location,
             SEC_TO_TIME(TIMESTAMPDIFF(SECOND, rd.date_created, COALESCE(rd.date_end, NOW()))) AS _time,
             rd.comment            AS _comment
        FROM repairs_detail rd
        JOIN repairs r ON r.repair_id = rd.repair_id
        JOIN repair_status s ON s.status_id = rd.status_id
        LEFT JOIN product p ON p.product_id = rd.product_id
        LEFT JOIN `user` uc ON uc.user_id = r.user_id
        LEFT JOIN `user` ur ON ur.user_id = rd.repairer_id
        LEFT JOIN `user` uw ON uw.user_id = rd.workbench_id
        LEFT JOIN repair_reason rr ON rr.id = rd.reason_id
        LEFT JOIN repair_location_type lt ON lt.id = rd.location_type_id
       WHERE (v_repair_id IS NOT NULL AND rd.repair_id = v_repair_id)
          OR (v_repair_id IS NULL AND r.batch = v_batch)
       ORDER BY rd.id;

    WHEN 3 THEN
      UPDATE repairs_detail
         SET status_id        = COALESCE(v_status_id, 3),
             repairer_id      = v_repairer_id,
             workbench_id     = v_workbench_id,
             reason_id        = v_reason_id,
             comment          = v_comment,
             location_type_id = NULLIF(TRIM(var_product_id), ''),
             repaired         = NULLIF(TRIM(var_part1_id), ''),
             date_assigned    = COALESCE(date_assigned, NOW()),
             date_end         = COALESCE(date_end, NOW())
       WHERE id = v_detail_id
         AND (v_repair_id IS NULL OR repair_id = v_repair_id);
      UPDATE repairs r
        JOIN repairs_detail rd ON rd.repair_id = r.repair_id
         SET r.repairer_id   = v_repairer_id,
             r.workbench_id  = v_workbench_id,
             r.date_assigned = COALESCE(r.date_assigned, NOW()),
             r.status_id     = IF(r.status_id = 1, 2, r.status_id)
       WHERE rd.id = v_detail_id;

    WHEN 4 THEN
      INSERT INTO repairs_detail (repair_id, sale_order_id, product_id, part1_id, part2_id, part3_id,
                                  status_id, repairer_id, workbench_id, date_created)
      VALUES (v_repair_id, NULLIF(TRIM(var_sale_order_id), ''), NULLIF(TRIM(var_product_id), ''),
              NULLIF(TRIM(var_part1_id), ''), NULLIF(TRIM(var_part2_id), ''), NULLIF(TRIM(var_part3_id), ''),
              COALESCE(v_status_id, 1), v_repairer_id, v_workbench_id, NOW());

    WHEN 5 THEN
      SELECT SEC_TO_TIME(TIMESTAMPDIFF(SECOND, r.date_created, COALESCE(r.date_end, NOW()))) AS totalTime
        FROM repairs r
       WHERE r.repair_id = v_repair_id;

    WHEN 6 THEN
      SELECT SEC_TO_TIME(ROUND(AVG(TIMESTAMPDIFF(SECOND, rd.date_created, rd.date_end)))) AS avgTime
        FROM repairs_detail rd
        JOIN repairs r ON r.repair_id = rd.repair_id
       WHERE rd.date_end IS NOT NULL
         AND ((v_repair_id IS NOT NULL AND rd.repair_id = v_repair_id)
          OR (v_repair_id IS NULL AND r.batch = v_batch));

    WHEN 7 THEN
      UPDATE repairs
         SET status_id = COALESCE(v_status_id, 3),
             date_end  = IF(COALESCE(v_status_id, 3) = 3, COALESCE(date_end, NOW()), date_end)
       WHERE batch = v_batch;

    WHEN 8 THEN
      UPDATE repairs_detail
         SET repairer_id      = v_repairer_id,
             workbench_id     = v_workbench_id,
             reason_id        = v_reason_id,
             comment          = v_comment,
             location_type_id = NULLIF(TRIM(var_product_id), ''),
             repaired         = NULLIF(TRIM(var_part1_id), '')
       WHERE id = v_detail_id
         AND (v_repair_id IS NULL OR repair_id = v_repair_id);
      UPDATE repairs r
        JOIN repairs_detail rd ON rd.repair_id = r.repair_id
         SET r.repairer_id  = v_repairer_id,
             r.workbench_id = v_workbench_id
       WHERE rd.id = v_detail_id;

    WHEN 11 THEN
      SELECT rd.id            AS detail_id,
             rd.repair_id     AS repair_id,
             r.pallet_id      AS pallet_id,
             r.batch          AS batch,
             rd.sale_order_id AS sale_order_id,
             rd.product_id    AS product_id,
             p.seller_sku     AS seller_sku,
             s.status_name    AS status_name
        FROM repairs_detail rd
        JOIN repairs r ON r.repair_id = rd.repair_id
        JOIN repair_status s ON s.status_id = rd.status_id
        LEFT JOIN product p ON p.product_id = rd.product_id
       WHERE rd.id = v_detail_id
         AND IFNULL(r.pallet_id, 0) = IFNULL(v_pallet_id, 0);

    ELSE
      SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'SP_RMA_CRUD2: opción no válida';
  END CASE;
END$$

-- Listado de reparaciones. Opciones:
--  1 por repair_id o batch exactos (las fechas no aplican); con búsqueda vacía actúa como la 2
--  2 por rango de fechas de creación (date_from .. date_to, ambos días completos)
--  3 batch LIKE '%búsqueda%' (las fechas no aplican)
--  4, 5, 6 estatus / reparador / mesa igual a la búsqueda, o batch LIKE '%búsqueda%', dentro del rango de fechas
CREATE PROCEDURE SP_Merch_GetRepairs(
  IN var_batch_or_repair VARCHAR(255),
  IN var_date_from       VARCHAR(255),
  IN var_date_to         VARCHAR(255),
  IN var_option          INT)
BEGIN
  DECLARE v_search VARCHAR(255) DEFAULT NULLIF(TRIM(var_batch_or_repair), '');
  DECLARE v_like   VARCHAR(300) DEFAULT CONCAT('%', IFNULL(NULLIF(TRIM(var_batch_or_repair), ''), ''), '%');
  DECLARE v_from   DATE DEFAULT CAST(NULLIF(TRIM(var_date_from), '') AS DATE);
  DECLARE v_to     DATE DEFAULT CAST(NULLIF(TRIM(var_date_to), '') AS DATE);
  DECLARE v_option INT DEFAULT IF(var_option = 1 AND NULLIF(TRIM(var_batch_or_repair), '') IS NULL, 2, var_option);

  SELECT r.repair_id                                       AS _repair_id,
         r.batch                                           AS _batch,
         COALESCE(uc.user_name, CONVERT(r.user_id, CHAR))  AS _user_id,
         ur.user_name                                      AS _repairer_id,
         uw.user_name                                      AS _workbench_name,
         s.status_name                                     AS _status_name,
         r.date_created                                    AS _date_created,
         r.date_assigned                                   AS _date_assigned,
         r.date_end                                        AS _date_end,
         IFNULL(d.processed, 0)                            AS _processed,
         IFNULL(d.total, 0)                                AS _total
    FROM repairs r
    JOIN repair_status s ON s.status_id = r.status_id
    LEFT JOIN `user` uc ON uc.user_id = r.user_id
    LEFT JOIN `user` ur ON ur.user_id = r.repairer_id
    LEFT JOIN `user` uw ON uw.user_id = r.workbench_id
    LEFT JOIN (SELECT repair_id, COUNT(*) AS total, COUNT(CASE WHEN status_id = 3 THEN 1 END) AS processed
                 FROM repairs_detail
                GROUP BY repair_id) d ON d.repair_id = r.repair_id
   WHERE CASE v_option
           WHEN 1 THEN CONVERT(r.repair_id, CHAR) = v_search OR r.batch = v_search
           WHEN 3 THEN r.batch LIKE v_like
           ELSE v_option IN (2, 4, 5, 6)
                AND (v_from IS NULL OR r.date_created >= v_from)
                AND (v_to IS NULL OR r.date_created < v_to + INTERVAL 1 DAY)
                AND CASE v_option
                      WHEN 2 THEN TRUE
                      WHEN 4 THEN CONVERT(r.status_id, CHAR) = v_search OR r.batch LIKE v_like
                      WHEN 5 THEN CONVERT(r.repairer_id, CHAR) = v_search OR r.batch LIKE v_like
                      WHEN 6 THEN CONVERT(r.workbench_id, CHAR) = v_search OR r.batch LIKE v_like
                    END
         END
   ORDER BY r.repair_id DESC;
END$$

-- Busca lo escaneado como id de orden, referencia de orden o guía; si no hay orden, como código de
-- barras o seller_sku de un producto (sin orden).
CREATE PROCEDURE SP_RMA_SearchSKU(IN var_search VARCHAR(255))
BEGIN
  DECLARE v_search VARCHAR(255) DEFAULT NULLIF(TRIM(var_search), '');

  IF EXISTS (SELECT 1 FROM sale_order_header so
              WHERE CONVERT(so.sale_order_id, CHAR) = v_search
                 OR so.reference_order_number = v_search
                 OR so.tracking_number = v_search) THEN
    SELECT so.sale_order_id AS _sale_order_id,
           p.codebar        AS _codebar,
           p.product_id     AS _product_id,
           p.seller_sku     AS _seller_sku,
           p.provider       AS _provider,
           p.name           AS _item,
           pc.id_costo      AS _id_costo,
           pc.cost          AS _UltimoCostoAgregado
      FROM sale_order_header so
      JOIN sale_order_detail sd ON sd.sale_order_id = so.sale_order_id
      JOIN product p ON p.product_id = sd.product_id
      LEFT JOIN product_cost pc ON pc.id_costo = (SELECT MAX(c.id_costo) FROM product_cost c
                                                   WHERE c.product_id = p.product_id)
     WHERE CONVERT(so.sale_order_id, CHAR) = v_search
        OR so.reference_order_number = v_search
        OR so.tracking_number = v_search
     ORDER BY so.sale_order_id, sd.sale_order_detail_id;
  ELSE
    SELECT NULL             AS _sale_order_id,
           p.codebar        AS _codebar,
           p.product_id     AS _product_id,
           p.seller_sku     AS _seller_sku,
           p.provider       AS _provider,
           p.name           AS _item,
           pc.id_costo      AS _id_costo,
           pc.cost          AS _UltimoCostoAgregado
      FROM product p
      LEFT JOIN product_cost pc ON pc.id_costo = (SELECT MAX(c.id_costo) FROM product_cost c
                                                   WHERE c.product_id = p.product_id)
     WHERE p.codebar = v_search
        OR p.seller_sku = v_search
     ORDER BY p.product_id;
  END IF;
END$$

-- 1 reparadores, 2 mesas de trabajo. La pantalla muestra email y vuelve a buscar el id por ese texto.
CREATE PROCEDURE SP_RMA_GetRepairers(IN var_kind INT)
BEGIN
  SELECT u.user_id, u.email
    FROM `user` u
   WHERE u.repair_role = var_kind
     AND u.active = 1
     AND IFNULL(u.email, '') <> ''
   ORDER BY u.user_id;
END$$

-- El renglón 0 va primero: la pantalla rechaza la posición 0 y guarda la posición como reason_id.
CREATE PROCEDURE SP_RMA_GetReasons()
BEGIN
  SELECT 0 AS id, '- Seleccione razón -' AS reason_category
  UNION ALL
  SELECT id, reason_category FROM repair_reason
  ORDER BY id;
END$$

-- El renglón 0 va primero: la pantalla rechaza cualquier texto que no sea una ubicación.
CREATE PROCEDURE SP_RMA_GetLocations()
BEGIN
  SELECT 0 AS id, '- Seleccione ubicación -' AS reason_category
  UNION ALL
  SELECT id, location_name FROM repair_location_type
  ORDER BY id;
END$$

CREATE PROCEDURE SP_GetBatch(IN var_batch VARCHAR(255))
BEGIN
  SELECT ph.id AS Id, ph.warehouse_id, ph.batch, ph.user_id, ph.workbench_id, ph.status_id, ph.date_created
    FROM pallet_header ph
   WHERE ph.batch = var_batch;
END$$

CREATE PROCEDURE SP_InsertPälletHeader(
  IN var_warehouse_id INT,
  IN var_batch        VARCHAR(255),
  IN var_user_id      VARCHAR(255),
  IN var_workbench_id VARCHAR(255),
  IN var_status_id    INT)
BEGIN
  INSERT INTO pallet_header (warehouse_id, batch, user_id, workbench_id, status_id, date_created)
  VALUES (var_warehouse_id, var_batch, NULLIF(TRIM(var_user_id), ''), NULLIF(TRIM(var_workbench_id), ''),
          var_status_id, NOW());
  SELECT LAST_INSERT_ID() AS Id;
END$$

CREATE PROCEDURE SP_InsertPalletDetail(
  IN var_pallet_id    VARCHAR(255),
  IN var_codebar      VARCHAR(255),
  IN var_product_id   VARCHAR(255),
  IN var_seller_sku   VARCHAR(255),
  IN var_provider     VARCHAR(255),
  IN var_quantity     INT,
  IN var_id_costo     VARCHAR(255),
  IN var_ultimo_costo VARCHAR(255),
  IN var_product_name VARCHAR(255))
BEGIN
  INSERT INTO pallet_detail (pallet_id, codebar, product_id, seller_sku, provider, quantity, id_costo,
                             ultimo_costo, product_name, date_created)
  VALUES (NULLIF(TRIM(var_pallet_id), ''), NULLIF(var_codebar, ''), NULLIF(TRIM(var_product_id), ''),
          NULLIF(var_seller_sku, ''), NULLIF(var_provider, ''), COALESCE(var_quantity, 1),
          NULLIF(TRIM(var_id_costo), ''), NULLIF(TRIM(var_ultimo_costo), ''), NULLIF(var_product_name, ''),
          NOW());
END$$

DELIMITER ;

-- Recepción de paquetes devueltos (RecepcionPaquete, AD_RecepcionPaquete) y credenciales de paqueterías

-- Un renglón por guía escaneada; el procedimiento de sincronización llena id_return y date_sync.
CREATE TABLE return_manifest (
  id                    INT NOT NULL AUTO_INCREMENT,
  batch                 VARCHAR(50) NOT NULL,
  carrier_id            INT NOT NULL,
  warehouse_id          INT NOT NULL,
  user_id               INT NOT NULL,
  date_created          DATETIME NOT NULL,
  date_sync             DATETIME NULL,
  trackingnumber_return VARCHAR(100) NOT NULL,
  id_return             INT NULL,
  PRIMARY KEY (id),
  KEY ix_return_manifest_batch (batch),
  KEY ix_return_manifest_tracking (trackingnumber_return)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE return_reason (
  reason_id   INT NOT NULL,
  reason_name VARCHAR(100) NOT NULL,
  PRIMARY KEY (reason_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Devoluciones esperadas: el artículo y la cantidad de una orden que regresa, con la guía de regreso si
-- se conoce; si no, la recepción la encuentra por la referencia de la orden (sale_order_header).
CREATE TABLE returns (
  id_return       INT NOT NULL AUTO_INCREMENT,
  sale_order_id   INT NULL,
  tracking_return VARCHAR(100) NULL,
  reason_id       INT NOT NULL,
  product_id      INT NULL,
  quantity        INT NOT NULL DEFAULT 1,
  date_created    DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (id_return),
  KEY ix_returns_tracking (tracking_return),
  KEY ix_returns_sale_order (sale_order_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Credenciales por paquetería (title, value), p. ej. UrlEvidence de ESTAFETA.
CREATE TABLE carrier_credentials (
  id           INT NOT NULL AUTO_INCREMENT,
  carrier_name VARCHAR(100) NOT NULL,
  title        VARCHAR(100) NOT NULL,
  value        TEXT NULL,
  PRIMARY KEY (id),
  UNIQUE KEY ux_carrier_credentials (carrier_name, title)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DELIMITER $$

CREATE OR REPLACE PROCEDURE SP_Creator_GetCarrierCredentials(IN var_carrier_name VARCHAR(100))
BEGIN
  SELECT title, value FROM carrier_credentials WHERE carrier_name = var_carrier_name;
END$$

-- Relaciona la guía escaneada en el batch con la devolución que tiene esa guía de regreso.
CREATE OR REPLACE PROCEDURE SP_ReturnRecepcionSyncII(
  IN in_batch    VARCHAR(50),
  IN in_guia     VARCHAR(100),
  IN var_user_id INT)
BEGIN
  DECLARE var_id_return INT DEFAULT NULL;
  SELECT id_return INTO var_id_return FROM returns WHERE tracking_return = in_guia ORDER BY id_return LIMIT 1;
  IF var_id_return IS NOT NULL THEN
    UPDATE return_manifest SET id_return = var_id_return, date_sync = NOW()
     WHERE batch = in_batch AND trackingnumber_return = in_guia;
  END IF;
END$$

-- Igual, y si ninguna devolución tiene esa guía, la busca por la referencia de su orden.
CREATE OR REPLACE PROCEDURE SP_ReturnRecepcionSyncII_New(
  IN in_batch             VARCHAR(50),
  IN in_guia              VARCHAR(100),
  IN var_user_id          INT,
  IN var_numberReferences VARCHAR(100))
BEGIN
  DECLARE var_id_return INT DEFAULT NULL;
  SELECT id_return INTO var_id_return FROM returns WHERE tracking_return = in_guia ORDER BY id_return LIMIT 1;
  IF var_id_return IS NULL AND var_numberReferences <> '' THEN
    SELECT r.id_return INTO var_id_return FROM returns AS r
     INNER JOIN sale_order_header AS s ON r.sale_order_id = s.sale_order_id
     WHERE s.reference_order_number = var_numberReferences ORDER BY r.id_return LIMIT 1;
  END IF;
  IF var_id_return IS NOT NULL THEN
    UPDATE return_manifest SET id_return = var_id_return, date_sync = NOW()
     WHERE batch = in_batch AND trackingnumber_return = in_guia;
  END IF;
END$$

DELIMITER ;

-- Importación de facturas desde Excel (clsImportaExcel.ImportaExcel), autofacturas (EnviaAF, bitácora de
-- cada pedido enviado al punto de venta) y la pantalla de reembolsos (ListadoReembolsos y su diálogo Reembolsos).

CREATE TABLE invoice_info (
  id                     INT NOT NULL AUTO_INCREMENT,
  reference_order_number VARCHAR(100) NULL,
  folio                  VARCHAR(50) NULL,
  serie                  VARCHAR(50) NULL,
  UUID                   VARCHAR(50) NULL,
  date_created           DATE NULL,
  email                  VARCHAR(150) NULL,
  invoice_date           DATE NULL,
  type                   VARCHAR(50) NULL,
  sale_order_id          INT NULL,
  SAT_status             VARCHAR(50) NULL,
  PRIMARY KEY (id),
  KEY ix_invoice_info_sale_order (sale_order_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- response_id: '1' el punto de venta contestó OK, '0' error.
CREATE TABLE autofactura_request (
  id                     INT NOT NULL AUTO_INCREMENT,
  sale_order_id          INT NULL,
  reference_order_number VARCHAR(100) NULL,
  source                 VARCHAR(20) NULL,
  response_id            CHAR(1) NULL,
  request_str            TEXT NULL,
  response_str           TEXT NULL,
  date_created           DATETIME NULL,
  PRIMARY KEY (id),
  KEY ix_autofactura_sale_order (sale_order_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE supplier (
  supplier_id   INT NOT NULL AUTO_INCREMENT,
  supplier_name VARCHAR(150) NOT NULL,
  active        TINYINT NOT NULL DEFAULT 1,
  PRIMARY KEY (supplier_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Estatus de los pedidos en los marketplaces (filtro "Estatus canal": shipping_status / shipping_substatus).
CREATE TABLE sale_mkp_status (
  status_name VARCHAR(50) NOT NULL,
  PRIMARY KEY (status_name)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE bank_name (
  id        INT NOT NULL AUTO_INCREMENT,
  bank_name VARCHAR(100) NOT NULL,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Estado de la mercancía devuelta.
CREATE TABLE return_merchandise_state (
  id         INT NOT NULL AUTO_INCREMENT,
  state_name VARCHAR(100) NOT NULL,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Un reembolso por orden de venta. TipoDevolucion: T total, P parcial, otro compensación. refund_status_id: 1
-- solicitado, 2 autorizado. Comprobante: el PDF adjunto. user_id: quien lo guardó en el diálogo Reembolsos.
CREATE TABLE sale_order_refunds (
  sale_order_id            INT NOT NULL,
  FechaSolicitudDevolucion DATETIME NOT NULL,
  TipoDevolucion           CHAR(1) NOT NULL,
  payment_id               INT NOT NULL,
  bank_id                  INT NOT NULL,
  CLABE                    VARCHAR(18) NULL,
  Factura                  VARCHAR(100) NULL,
  EstatusMercanciaID       INT NOT NULL,
  FechaEntradaAlmacen      DATETIME NULL,
  Observacion              TEXT NULL,
  Comprobante              LONGBLOB NULL,
  refund_status_id         INT NOT NULL DEFAULT 1,
  user_id                  INT NULL,
  PRIMARY KEY (sale_order_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Encabezados de pedido con su cliente (lista de clientes de la pantalla de reembolsos).
CREATE OR REPLACE VIEW v_getSaleOrderHeaderList AS
  SELECT soh.sale_order_id, soh.customer_id, c.customer_name, soh.sale_order_type_id, soh.reference_order_number,
         soh.date_add
  FROM sale_order_header soh JOIN customer c ON soh.customer_id = c.customer_id;

-- Guías PDF y ZPL (clsPDF): detalle del kit; los datos de la orden que se estampan y las guías leídas de la
-- etiqueta están en las tablas compartidas.

-- Componentes de un kit: product_id es el kit, kit_product_id el componente y quantity las piezas por kit.
CREATE TABLE product_kit (
  id             INT NOT NULL AUTO_INCREMENT,
  product_id     INT NOT NULL,
  kit_product_id INT NOT NULL,
  quantity       INT NOT NULL DEFAULT 1,
  PRIMARY KEY (id),
  KEY ix_product_kit_product (product_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Pedidos de ClaroShop, Sears, Elektra y Linio (mdlShein GetOrder/GetLabel, mdlElektra, mdlLinio): partidas de cada
-- marketplace y la vista de partidas por combinación.

-- Partidas de ClaroShop (cs_id: id del pedido en ClaroShop) y de Sears (sr_id).
CREATE TABLE m_claroshoporderitem (
  id                     INT NOT NULL AUTO_INCREMENT,
  cs_id                  VARCHAR(50) NOT NULL,
  claroshop_order_number VARCHAR(100) NOT NULL,
  estatus                VARCHAR(50) NULL,
  guia                   VARCHAR(100) NULL,
  estatus_guia           VARCHAR(50) NULL,
  PRIMARY KEY (id),
  KEY ix_claroshop_order (claroshop_order_number),
  KEY ix_claroshop_cs (cs_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE m_searsorderitem (
  id                 INT NOT NULL AUTO_INCREMENT,
  sr_id              VARCHAR(50) NOT NULL,
  sears_order_number VARCHAR(100) NOT NULL,
  estatus            VARCHAR(50) NULL,
  guia               VARCHAR(100) NULL,
  estatus_guia       VARCHAR(50) NULL,
  PRIMARY KEY (id),
  KEY ix_sears_order (sears_order_number),
  KEY ix_sears_sr (sr_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Partidas de Elektra: ek_oid es el pedido, item_id la partida (la combinación), quantity las piezas.
CREATE TABLE m_elektraorderitem (
  id       INT NOT NULL AUTO_INCREMENT,
  ek_oid   VARCHAR(100) NOT NULL,
  item_id  VARCHAR(100) NOT NULL,
  quantity INT NOT NULL DEFAULT 1,
  PRIMARY KEY (id),
  KEY ix_elektra_order_item (ek_oid, item_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Partidas de Linio: OrderNumber es el número del pedido en la tienda, linio_oid el OrderId de Linio.
CREATE TABLE m_linioorderitem (
  id          INT NOT NULL AUTO_INCREMENT,
  OrderNumber VARCHAR(100) NOT NULL,
  linio_oid   VARCHAR(100) NOT NULL,
  PRIMARY KEY (id),
  KEY ix_linio_order (OrderNumber)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Partidas de los pedidos con su encabezado: combination es el id de la partida en el marketplace.
CREATE OR REPLACE VIEW v_getSaleOrderDetailList2 AS
  SELECT h.sale_order_id, h.reference_order_number, d.sale_order_detail_id, d.product_id, d.quantity, d.combination
  FROM sale_order_header h JOIN sale_order_detail d ON d.sale_order_id = h.sale_order_id;

-- Tiendas Shopify, Dramelio y Home Depot

-- Partidas de las órdenes de compra de Home Depot (DSCO); ConfirmHD toma la primera del poNumber.
CREATE TABLE m_homedepot_orderitem (
  id         INT NOT NULL AUTO_INCREMENT,
  poNumber   VARCHAR(100) NOT NULL,
  dscoItemId VARCHAR(100) NULL,
  lineNumber INT NULL,
  sku        VARCHAR(100) NULL,
  PRIMARY KEY (id),
  KEY ix_m_homedepot_orderitem_po (poNumber)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Cotizaciones y guías de Código Envío e iEnvios

-- Contador de errores de Código Envío; cada llamada correcta lo regresa a 0.
INSERT IGNORE INTO m_configuration (name, value) VALUES ('CONTADOR-ERRORES-CODIGOENVIAME', '0');

-- Pedidos de Walmart, Shein y Amazon (mdlWalmart, mdlShein, mdlAmazon): partidas de Walmart con su orden de compra,
-- paquetes de Shein y la configuración de Amazon.

-- Partidas de Walmart: walmart_order_number es el pedido en la tienda, purchase_order la orden de compra de Walmart.
CREATE TABLE m_walmartorderitem (
  id                   INT NOT NULL AUTO_INCREMENT,
  walmart_order_number VARCHAR(100) NOT NULL,
  purchase_order       VARCHAR(100) NOT NULL,
  PRIMARY KEY (id),
  KEY ix_walmart_order (walmart_order_number)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Pedidos de Shein con su paquete.
CREATE TABLE m_sheinorders (
  id           INT NOT NULL AUTO_INCREMENT,
  order_number VARCHAR(100) NOT NULL,
  package_id   VARCHAR(100) NULL,
  PRIMARY KEY (id),
  KEY ix_shein_order (order_number)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Amazon: el id del marketplace (México) y la fila donde GetTokenAZ guarda el token de acceso.
INSERT IGNORE INTO m_configuration (name, value) VALUES
  ('MarketplaceIds_AMZ', 'A1AM78C64UM0Y8'),
  ('refresh_token_AMZ', '');

-- FedEx (cotización, guías, Carta Porte), sincronización de devoluciones FedEx, Redpack multiguía

-- Cartas Porte enviadas a FedEx; estatus guarda el "message" de la respuesta.
CREATE TABLE pcg_carta_porte (
  id              INT NOT NULL AUTO_INCREMENT,
  sale_order_id   INT NULL,
  tracking_number VARCHAR(100) NULL,
  customer_id     INT NULL,
  carrier_id      INT NULL,
  request_str     LONGTEXT NULL,
  response_str    LONGTEXT NULL,
  estatus         VARCHAR(500) NULL,
  date_created    DATETIME NULL,
  source          VARCHAR(100) NULL,
  user_id         INT NULL,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Devoluciones sincronizadas desde FedEx (mldFedex).
CREATE TABLE returns_orders_sync (
  id                 INT NOT NULL AUTO_INCREMENT,
  tracking_return    VARCHAR(100) NULL,
  carrier_return     VARCHAR(100) NULL,
  date_create        DATETIME NULL,
  otherIdentifiers   VARCHAR(255) NULL,
  date_return        VARCHAR(50) NULL,
  events_descripcion TEXT NULL,
  comments           VARCHAR(255) NULL,
  PRIMARY KEY (id),
  KEY ix_returns_orders_sync_tracking (tracking_return)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Folios de guía por paquetería (carrier_id 6 = Redpack); estatus 1 = disponible, user_id_assigned 0 = compartido.
CREATE TABLE sale_order_folio (
  id               INT NOT NULL AUTO_INCREMENT,
  folio            VARCHAR(50) NULL,
  carrier_id       INT NULL,
  estatus          TINYINT NULL,
  user_id_assigned INT NOT NULL DEFAULT 0,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Redpack: número de cliente y los tokens que guarda _Redpack_GetAccessToken.
INSERT IGNORE INTO m_configuration (name, value) VALUES
  ('RedPack_Cliente', '0045871'),
  ('ACCESSTOKE-REDPACK', ''),
  ('TOKEN-REFRESH-REDPACK', '');

-- Mercado Libre (mdlMercadoLibre): estatus de la orden, mensajes al comprador, guías, divisiones
-- La búsqueda de la orden une sale_order_header con cliente, usuario, tipo, pago, estatus y paquetería (todos deben existir).

-- Tipos de pedido: 1 normal, 3 fulfillment (los que ActualizaEstatus escribe según logistic_type).
CREATE TABLE sale_order_type (
  sale_order_type_id INT NOT NULL,
  order_sale_name    VARCHAR(100) NULL,
  PRIMARY KEY (sale_order_type_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
INSERT IGNORE INTO sale_order_type (sale_order_type_id, order_sale_name) VALUES (1, 'Normal'), (3, 'Fulfillment');

-- Órdenes de Mercado Libre: comprador y paquete (pack) de cada orden.
CREATE TABLE m_meliorder (
  meli_oid VARCHAR(50) NOT NULL,
  buyer_id VARCHAR(50) NULL,
  pack_id  VARCHAR(50) NULL,
  PRIMARY KEY (meli_oid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Mensajes al comprador (#guia, #link y #carrier se reemplazan) y el speed que se reporta con la guía (va tal cual en el JSON).
INSERT IGNORE INTO m_configuration (name, value) VALUES
  ('MERCH_CX_MESSAGE_SHIPMENT_INFO', 'Tu pedido va en camino con #carrier, guía #guia. Síguelo en #link'),
  ('MERCH_CX_MESSAGE_SHIPMENT_INFO_MULTI', 'Tu pedido va en camino en varios paquetes; te enviamos la guía de cada uno.'),
  ('MERCH_CX_MESSAGE_SHIPMENT_INFO_MULTI_2', 'Tu pedido va en camino en varios paquetes con Tres Guerras; todos se siguen con una guía.'),
  ('MELI_SPEED_CUSTOM', '24');

-- Liverpool, Coppel y Total Play (mdlLiverpool, mdlTotal_Play)

CREATE TABLE sale_order_comments (
  id              INT NOT NULL AUTO_INCREMENT,
  sale_order_id   INT NULL,
  comment_type_id INT NULL,
  comments        TEXT NULL,
  user_id         INT NULL,
  date_created    DATETIME NULL,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Claves de paquetería que la logística de Liverpool recibe como pl3 (id, alias).
CREATE TABLE status_code (
  id               INT NOT NULL AUTO_INCREMENT,
  carrier_id       INT NULL,
  status_code      VARCHAR(50) NULL,
  status_code_name VARCHAR(100) NULL,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

INSERT IGNORE INTO m_configuration (name, value) VALUES ('COMPANY_CONFIRM_LIVERPOOL', 'Empresa vendedora');
