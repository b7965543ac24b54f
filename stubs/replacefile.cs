// Stand-in for packing a file into a DLC's Default.sfar, the game's archive format, which no served
// package handles. Here Default.sfar is a text list, one line "<file name> <md5 of the file>" per
// packed file, sorted by name, so the archive's hash follows what is packed.
using System;
using System.Collections.Generic;
using System.IO;
using function;

namespace replacefile
{
    public class replacefile
    {
        // Sets the line of the file in folder + "Default.sfar" and rewrites the list.
        public static void replace(string folder, string file)
        {
            string sfar = folder + "Default.sfar";
            SortedDictionary<string, string> packed = new SortedDictionary<string, string>(StringComparer.Ordinal);
            if (File.Exists(sfar))
            {
                foreach (string line in File.ReadAllLines(sfar))
                {
                    string[] part = line.Split(' ');
                    packed[part[0]] = part[1];
                }
            }
            packed[Path.GetFileName(file)] = fun.md5_hash(file);
            string text = "";
            foreach (KeyValuePair<string, string> entry in packed)
            {
                text += entry.Key + " " + entry.Value + "\n";
            }
            File.WriteAllText(sfar, text);
        }
    }
}
