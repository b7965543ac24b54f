using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Xunit;
using 质量效应3汉化补丁;

// Each job runs the built program in a copy of stubs/game, as a user starts it, and reads the files after.
public class jobs
{
    static readonly string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
    const string fonts = "BIOGame/CookedPCConsole/SFXGUI_Fonts.pcc", tlk = "BIOGame/CookedPCConsole/BIOGame_INT.tlk",
        exe = "Binaries/MassEffect3Config.exe", xml = "Data/MassEffect3Config.xml";
    static readonly string[] dlc = { "BIOGame/DLC/DLC_1/CookedPCConsole/", "BIOGame/DLC/DLC_2/CookedPCConsole/", "BIOGame/DLC/DLC_3/CookedPCConsole/" };

    static string md5(string text)
    {
        return BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
    }

    static string file(string v, string path)
    {
        return v + " " + Path.GetFileName(path) + "\n";
    }

    // DLC n (1 to 3) in version v: its Default.sfar, and with loose true the files packed in it.
    static void pack(Dictionary<string, string> game, int n, string v, bool loose)
    {
        string sfar = "";
        foreach (string name in n == 3 ? new[] { "DLC_3_INT.tlk", "sh.bin" } : new[] { "DLC_" + n + "_INT.tlk" })
        {
            sfar += name + " " + md5(file(v, name)) + "\n";
            if (loose) game[dlc[n - 1] + name] = file(v, name);
        }
        game[dlc[n - 1] + "Default.sfar"] = sfar;
    }

    static Dictionary<string, string> game(string v)
    {
        var game = new Dictionary<string, string>();
        foreach (string core in new[] { fonts, tlk, exe, xml }) game[core] = file(v, core);
        for (int n = 1; n <= 3; n++) pack(game, n, v, false);
        return game;
    }

    // Lays out the game (a null content: the file is missing) with the program beside it, runs it,
    // presses OK on each dialog, checks the number of dialogs and the game's files after, and
    // returns the exit code. Mono's WinForms now and then aborts or hangs a run, its threads racing
    // in native code: a run that ends by a signal (an exit code of 128 and up) or does not end is
    // tried again, three times in all.
    static int run(Dictionary<string, string> game, int want_dialogs, Dictionary<string, string> want, int tries = 3)
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        copy(Path.GetFullPath(bin + "/../../../../stubs/game"), dir);
        copy(bin, dir);
        foreach (var f in game)
            if (f.Value == null) File.Delete(Path.Combine(dir, f.Key)); else File.WriteAllText(Path.Combine(dir, f.Key), f.Value);
        var start = new ProcessStartInfo("mono", "质量效应3汉化补丁.exe") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true };
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        int dialogs = 0, code;
        bool ended;
        using (Process p = Process.Start(start))
        {
            p.BeginErrorReadLine();
            string last = "";
            for (int waited = 0; waited < 60 && !p.WaitForExit(500); waited++)
            {
                string ok = Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --name ^OK$") { UseShellExecute = false, RedirectStandardOutput = true }).StandardOutput.ReadToEnd();
                if (ok != "")
                {
                    // A dialog still up after its Return is pressed again, and counted once.
                    Process.Start("xdotool", "key Return").WaitForExit();
                    if (ok != last) dialogs++;
                    last = ok;
                }
            }
            ended = p.HasExited;
            if (!ended) p.Kill();
            p.WaitForExit();
            code = p.ExitCode;
        }
        var after = new SortedDictionary<string, string>();
        foreach (string path in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
        {
            string name = path.Substring(dir.Length + 1), top = Path.Combine(bin, name.Split('/')[0]);
            if (!File.Exists(top) && !Directory.Exists(top)) after[name] = File.ReadAllText(path);
        }
        Directory.Delete(dir, true);
        if ((code >= 128 || !ended) && tries > 1) return run(game, want_dialogs, want, tries - 1);
        Assert.True(ended, "the program did not end");
        Assert.Equal(want_dialogs, dialogs);
        Assert.Equal(new SortedDictionary<string, string>(want), after);
        return code;
    }

    static void copy(string from, string to)
    {
        foreach (string d in Directory.GetDirectories(from, "*", SearchOption.AllDirectories)) Directory.CreateDirectory(to + d.Substring(from.Length));
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) File.Copy(f, to + f.Substring(from.Length), true);
    }

    [Fact]
    public void clean_games_pass_untouched()
    {
        foreach (string v in new[] { "en", "cn" })
            run(game(v), 0, game(v));
    }

    [Fact]
    public void other_localization_exits_untouched()
    {
        var other = game("en");
        other[tlk] = file("other", tlk);
        run(other, 1, other);
    }

    [Fact]
    public void damaged_core_file_is_forced_to_english()
    {
        var damaged = game("en");
        damaged[exe] = "unknown\n";
        run(damaged, 2, game("en"));
    }

    [Fact]
    public void missing_core_file_reverts_both_core_files()
    {
        var missing = game("en");
        missing[fonts] = null;
        missing[tlk] = file("cn", tlk);
        run(missing, 2, game("en"));
    }

    [Fact]
    public void incomplete_files_are_reverted()
    {
        var half = game("en");
        half[tlk] = file("cn", tlk);
        half[fonts] = file("half", fonts);
        half[xml] = file("half", xml);
        pack(half, 1, "half", false);
        pack(half, 3, "half", false);
        var want = game("en");
        want[tlk] = file("cn", tlk);
        pack(want, 1, "en", true);
        pack(want, 3, "en", true);
        run(half, 2, want);
    }

    [Fact]
    public void v1_is_upgraded_to_v2()
    {
        var want = game("cn");
        for (int n = 1; n <= 3; n++) pack(want, n, "cn", true);
        run(game("v1"), 2, want);
        // A failed upgrade (a payload file missing) ends with its error, not the success message,
        // and the next run upgrades the core files that it left at V1.
        var broken = game("v1");
        broken["patch/1/MassEffect3Config.exe"] = null;
        var left = game("v1");
        left[fonts] = file("cn", fonts);
        left[tlk] = file("cn", tlk);
        Assert.Equal(1, run(broken, 2, left));
        run(left, 2, want);
    }

    [Fact]
    public void music_button_pauses_and_resumes()
    {
        Form1.Play();
        Button button = (Button)typeof(checkstatus).GetField("button1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new checkstatus());
        MethodInfo click = typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);
        click.Invoke(button, new object[] { EventArgs.Empty });
        Assert.False(Form1.bgm);
        click.Invoke(button, new object[] { EventArgs.Empty });
        Assert.True(Form1.bgm);
    }
}
