using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace 质量效应3汉化补丁
{
    static class Program
    {
        // Data tables, filled from patch\list.txt. All are keyed by the index as a decimal string.
        public static Hashtable orgfile = new Hashtable();
        public static Hashtable repfilehash = new Hashtable();
        public static Hashtable modfile = new Hashtable();
        public static Hashtable updfile = new Hashtable();
        public static Hashtable verhash = new Hashtable();
        public static Hashtable filepath = new Hashtable();
        public static Hashtable filename = new Hashtable();
        // Working tables of checkstatus, empty at start.
        public static Hashtable filehash = new Hashtable();
        public static Hashtable filestatus = new Hashtable();
        public static Hashtable badfile = new Hashtable();

        [STAThread]
        static void Main()
        {
            // One line "table key value" each, e.g. "orgfile 0 <md5>".
            foreach (string line in File.ReadAllLines(Application.StartupPath + "\\patch\\list.txt"))
            {
                string[] part = line.Split(new char[] { ' ' }, 3);
                ((Hashtable)typeof(Program).GetField(part[0]).GetValue(null)).Add(part[1], part[2]);
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form1.Play();
            Application.Run(new checkstatus());
        }
    }
}
