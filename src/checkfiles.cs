/*
 * Maps a file's MD5 to a patch status by looking it up in the hash tables it is passed; the first
 * matching table wins, so a hash listed in two tables gets the earlier status.
 */
using System.Collections;

namespace check
{
    public class checkfiles
    {
        //0: 其它错误，1:掉出核心文件，2:不完整，3:完整中文版，4:完整英文版，5:可升级汉化版
        public static int checkfile(string hash, Hashtable orgfile, Hashtable repfilehash, Hashtable modfile, Hashtable updfile)
        {
            // md5_hash returns "" for a missing file, so an empty hash means the file is absent.
            if (hash == "")
                return 1;
            if (modfile.ContainsValue(hash))
                return 2;
            if (repfilehash.ContainsValue(hash))
                return 3;
            if (orgfile.ContainsValue(hash))
                return 4;
            if (updfile.ContainsValue(hash))
                return 5;
            return 0;
        }

        // 1 when core file 1 belongs to another localization.
        public static int checkverion(string hash, Hashtable verhash)
        {
            return verhash.ContainsValue(hash) ? 1 : 0;
        }
    }
}
