using MySqlConnector;
using System.Configuration;
using System.Data;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Acceso a la base de datos; la cadena de conexión "merchantu" viene del archivo de configuración del programa.
    /// Los errores se lanzan al llamador.
    /// </summary>
    public class clsConexion
    {
        private readonly string _cadena;

        public clsConexion()
        {
            _cadena = ConfigurationManager.ConnectionStrings["merchantu"].ConnectionString;
        }

        /// <summary>
        /// Ejecuta la sentencia y devuelve sus filas; una tabla vacía si no devuelve ninguna.
        /// </summary>
        public DataTable TraeDataTable(string sql, MySqlParameter[] parametros = null, CommandType tipo = CommandType.Text)
        {
            using (MySqlConnection conexion = new MySqlConnection(_cadena))
            using (MySqlCommand comando = Comando(conexion, sql, parametros, tipo))
            using (MySqlDataAdapter adaptador = new MySqlDataAdapter(comando))
            {
                DataTable tabla = new DataTable();
                adaptador.Fill(tabla);
                return tabla;
            }
        }

        /// <summary>
        /// Ejecuta la sentencia y devuelve las filas afectadas.
        /// </summary>
        public int EjecutaConsulta(string sql, MySqlParameter[] parametros, CommandType tipo)
        {
            using (MySqlConnection conexion = new MySqlConnection(_cadena))
            using (MySqlCommand comando = Comando(conexion, sql, parametros, tipo))
                return comando.ExecuteNonQuery();
        }

        public int EjecutaConsulta(string sql, params MySqlParameter[] parametros)
        {
            return EjecutaConsulta(sql, parametros, CommandType.Text);
        }

        private static MySqlCommand Comando(MySqlConnection conexion, string sql, MySqlParameter[] parametros, CommandType tipo)
        {
            conexion.Open();
            MySqlCommand comando = new MySqlCommand(sql, conexion) { CommandType = tipo };
            if (parametros != null)
                comando.Parameters.AddRange(parametros);
            return comando;
        }
    }
}
