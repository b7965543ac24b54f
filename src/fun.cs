using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace function
{
    public class fun
    {
        // The file's MD5 as 32 lowercase hex digits, "" when the file does not exist.
        public static string md5_hash(string file)
        {
            if (!File.Exists(file))
                return "";
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(file))
            {
                return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToLower();
            }
        }

        // Copies patch\<mode>\<name> over path + name. Modes: 1 V2 Chinese, 2 English; the xml takes 3 and 4.
        public static void fileupdate(string path, string name, int mode)
        {
            File.Copy(Application.StartupPath + "\\patch\\" + mode + "\\" + name, path + name, true);
        }

        // The same from patch\<mode>\<index>\<name>.
        public static void fileupdatesh(string path, string name, int mode, string index)
        {
            File.Copy(Application.StartupPath + "\\patch\\" + mode + "\\" + index + "\\" + name, path + name, true);
        }
    }
}
