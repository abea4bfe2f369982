/*
 * Default screenshot folder, a Tif folder beside the executable's directory, and default file
 * name.
 */
using System.Windows.Forms;

namespace BRARANIX.ORC
{
    public class Util
    {
        public static string INIT_PATH = Application.StartupPath + "/../Tif/";
        public static string INIT_IMGNAME = "_0.tif";
    }
}
