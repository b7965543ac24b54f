/*
 * Unit tests for the status rules of checkfile and checkverion and for the MD5 helper, using
 * one-entry tables and a temporary file instead of a game layout.
 */
using System.Collections;
using System.IO;
using check;
using function;
using Xunit;

public class rules
{
    [Fact]
    public void checkfile_gives_each_status_and_checkverion_finds_other_localization()
    {
        // Each table holds a different one-letter hash, so each status comes from one table only
        // and the order of checks is not exercised.
        Hashtable org = new Hashtable { { "0", "e" } }, rep = new Hashtable { { "0", "c" } }, mod = new Hashtable { { "0", "h" } }, upd = new Hashtable { { "0", "u" } };
        Assert.Equal(1, checkfiles.checkfile("", org, rep, mod, upd));
        Assert.Equal(2, checkfiles.checkfile("h", org, rep, mod, upd));
        Assert.Equal(3, checkfiles.checkfile("c", org, rep, mod, upd));
        Assert.Equal(4, checkfiles.checkfile("e", org, rep, mod, upd));
        Assert.Equal(5, checkfiles.checkfile("u", org, rep, mod, upd));
        // A hash found in no table falls through to 0.
        Assert.Equal(0, checkfiles.checkfile("x", org, rep, mod, upd));
        Assert.Equal(1, checkfiles.checkverion("o", new Hashtable { { "0", "o" } }));
        Assert.Equal(0, checkfiles.checkverion("e", new Hashtable { { "0", "o" } }));
    }

    [Fact]
    public void md5_hash_of_a_file_and_of_a_missing_one()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "abc");
        // The standard MD5 of the three bytes "abc", in lowercase with no dashes.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", fun.md5_hash(file));
        Assert.Equal("", fun.md5_hash(file + ".missing"));
        File.Delete(file);
    }
}
