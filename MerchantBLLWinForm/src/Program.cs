/*
 * Runs the WinForms screen named by the first command-line argument, giving it the user id from
 * the second.
 */
using System;
using System.Windows.Forms;
using MerchantBLLWinForm.Repairs;

namespace MerchantBLLWinForm
{
    static class Program
    {
        /// <summary>
        /// Abre la pantalla indicada: Program PANTALLA USER_ID [USER_NAME].
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // An unknown name matches no case, so the process ends without showing a window.
            switch (args[0])
            {
                case "RecepcionPaquete":
                    // int.Parse throws on a non-integer id, while the repair list keeps the id as
                    // text.
                    Application.Run(new RecepcionPaquete { User_ID = int.Parse(args[1]) });
                    break;
                case "WarehouseRepairModuleList":
                    Application.Run(new WarehouseRepairModuleList { CurrentUserId = args[1], CurrentUserName = args.Length > 2 ? args[2] : "" });
                    break;
            }
        }
    }
}
