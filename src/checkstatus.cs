/*
 * Checks the game's Chinese translation files on a background thread, then repairs or upgrades
 * them before closing. Load starts backgroundWorker1. DoWork hashes every file listed in Program's
 * shared tables, classifies each hash with checkfiles.checkfile, and records the results in
 * Program.filehash, filestatus and badfile. When core files are broken, missing or mixed, it
 * reverts them to English through fun.fileupdate and replacefile, clears the shared tables and
 * jumps back to check again from scratch. If any file was upgraded, the process exits; otherwise
 * the worker finishes and RunWorkerCompleted closes the form, while the button toggles the
 * background music held by Form1.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using check;
using function;
using replacefile;

namespace 质量效应3汉化补丁
{
    public partial class checkstatus : Form
    {
        /// <summary>
        /// Set on the first upgradable file in the upgrade loop. From then on every later index
        /// enters the upgrade block, and after the loop it selects the success message and process
        /// exit instead of a normal close.
        /// </summary>
        bool updst = false;

        public checkstatus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// All further work runs on the worker thread, and the form closes itself through
        /// RunWorkerCompleted once DoWork returns.
        /// </summary>
        private void checkstatus_Load(object sender, EventArgs e)
        {
            backgroundWorker1.RunWorkerAsync();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Every goto again returns here after a forced revert, so the whole check reruns
            // against the rewritten files. filehash and filestatus are emptied before each jump so
            // this pass can add the same keys again.
            again://循环
            //取被检测文件数
            int orgfilecount = Program.orgfile.Count;
            //设定坏文件计数
            int badfilecount = 0;
            //定义是否存在不完整文件
            bool badst = false;
            // Emptied on every pass because its keys restart at "0" with badfilecount.
            Program.badfile.Clear();
            //获得被检测文件的hash值

            if (label1.InvokeRequired)
            {
                // DoWork runs off the UI thread, so control properties are set through Invoke. The
                // bar's maximum becomes the file count, which keeps the ReportProgress(i) calls
                // below in range.
                this.Invoke(new MethodInvoker(delegate
                {
                    pBar1.Maximum = Program.orgfile.Count;
                }
                ));
            }

            for (int i = 0; i < orgfilecount; i++)
            {
                //路径+文件名
                string filepath = Application.StartupPath + Program.filepath[Convert.ToString(i)].ToString();
                // Indices 0 to 3 are core files hashed by their own filename; every later index is
                // hashed through the Default.sfar in its folder. All tables are keyed by the index
                // as a string, for example "5".
                if (i < 4)
                {
                    Program.filehash.Add(Convert.ToString(i), fun.md5_hash(filepath + Program.filename[Convert.ToString(i)].ToString()));
                    // File 1's hash is also compared with Program.verhash. A result of 1 shows the
                    // notice and ends the whole process with Environment.Exit, not just this form.
                    if (i == 1 && check.checkfiles.checkverion(fun.md5_hash(filepath + Program.filename[Convert.ToString(i)].ToString()), Program.verhash) == 1)
                    {
                        MessageBox.Show("检测到您已安装玩家汉化简体中文版，为了防止出错，请使用相应的玩家汉化简体中文版安装程序还原英文后再运行本程序。感谢您的支持！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Environment.Exit(0);
                    }
                }
                else
                {
                    Program.filehash.Add(Convert.ToString(i), fun.md5_hash(filepath + "Default.sfar"));
                }
                // Reports the raw index, not a percentage; ProgressChanged assigns it straight to
                // the bar's Value.
                backgroundWorker1.ReportProgress(i);
            }

            //检测每个文件的状态
            //0: 其它错误，1:掉出核心文件，2:不完整[[只针对核心文件，即读orgfile的前4个]]，
            //3:完整中文版，4:完整英文版，5:可升级汉化版
            for (int i = 0; i < orgfilecount; i++)
            {
                // Each hash is matched against the reference tables to get a status code, stored
                // as a string such as "3". The later steps compare these strings.
                Program.filestatus.Add(Convert.ToString(i),
                    Convert.ToString(checkfiles.checkfile(Program.filehash[Convert.ToString(i)].ToString(), Program.orgfile, Program.repfilehash, Program.modfile, Program.updfile)));
            }

            //如果核心文件损坏，强制转换为英文
            for (int i = 0; i < orgfilecount; i++)
            {
                // Only a status "0" on a core index (0 to 3) triggers this revert; a "0" from
                // index 4 on passes through to the later steps.
                if (Program.filestatus[Convert.ToString(i)].ToString() == "0")
                {
                    if (i < 4 && Program.filestatus[Convert.ToString(i)].ToString() != "5")
                    {
                        MessageBox.Show("检测到您的游戏核心文件损坏，将自动强制替换为英文，请按确定并继续。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // The four core files are rewritten in mode 2, except the XML config in
                        // mode 4, before the tables are emptied and the check restarts.
                        fun.fileupdate(Application.StartupPath + "\\BIOGame\\CookedPCConsole\\", "SFXGUI_Fonts.pcc", 2);
                        fun.fileupdate(Application.StartupPath + "\\BIOGame\\CookedPCConsole\\", "BIOGame_INT.tlk", 2);
                        fun.fileupdate(Application.StartupPath + "\\Binaries\\", "MassEffect3Config.exe", 2);
                        fun.fileupdate(Application.StartupPath + "\\Data\\", "MassEffect3Config.xml", 4);
                        MessageBox.Show("核心文件强制转换为英文成功", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Program.filestatus.Clear();
                        Program.filehash.Clear();
                        if (label1.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(delegate
                            {
                                label1.Text = "正在重新校验游戏组件，请稍候...";
                                label1.Refresh();
                            }
                            ));
                        }

                        backgroundWorker1.ReportProgress(0);
                        goto again;
                    }

                }
            }

            //核心文件检测及从不完整到完整，不完整计数+1
            for (int i = 0; i < orgfilecount; i++)
            {
                // File 1's status is the reference. A file is queued only when it is "2", differs
                // from file 1, and file 1 is not "5". Example: file 1 "3" and file 7 "2" give
                // badfile["0"] = "7", badfilecount 1 and badst true. If file 1 is itself "2", no
                // "2" file differs from it and nothing is queued.
                if (Program.filestatus[Convert.ToString(1)].ToString() != Program.filestatus[Convert.ToString(i)].ToString() &&
                    Program.filestatus[Convert.ToString(1)].ToString() != "5" && Program.filestatus[Convert.ToString(i)].ToString() == "2")
                {
                    Program.badfile.Add(Convert.ToString(badfilecount), Convert.ToString(i));
                    badfilecount++;
                    badst = true;
                }
            }


            //如果核心文件不完整，则强制为英文
            if (Program.filestatus[Convert.ToString(1)].ToString() != Program.filestatus[Convert.ToString(0)].ToString())
            {
                // Only when files 0 and 1 disagree and one of them is "1" are just those two files
                // reverted. The bar then steps 0, 2, 4 against a maximum that still equals the
                // file count.
                if (Program.filestatus[Convert.ToString(1)].ToString() == "1" || Program.filestatus[Convert.ToString(0)].ToString() == "1")
                {
                    MessageBox.Show("检测到您的游戏汉化不完全，为避免故障，将自动强制转换为英文，请按确定并继续。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (label1.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(delegate
                        {
                            label1.Text = "正在还原游戏组件，请稍候...";
                            label1.Refresh();
                        }
                        ));
                    }

                    backgroundWorker1.ReportProgress(0);
                    fun.fileupdate(Application.StartupPath + "\\BIOGame\\CookedPCConsole\\", "SFXGUI_Fonts.pcc", 2);
                    backgroundWorker1.ReportProgress(2);
                    fun.fileupdate(Application.StartupPath + "\\BIOGame\\CookedPCConsole\\", "BIOGame_INT.tlk", 2);
                    backgroundWorker1.ReportProgress(4);
                    System.Threading.Thread.Sleep(2000);
                    MessageBox.Show("强制转换为英文成功", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Program.filestatus.Clear();
                    Program.filehash.Clear();

                    if (label1.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(delegate
                        {
                            label1.Text = "正在重新校验游戏组件，请稍候...";
                            label1.Refresh();
                        }
                        ));
                    }
                    backgroundWorker1.ReportProgress(0);
                    goto again;
                }
            }

            //弹出所有不完整状态
            if (badst)
            {
                MessageBox.Show("检测到您的游戏汉化不完全，为避免故障，将自动强制转换为英文，请按确定并继续。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The count is copied and the bar is rescaled to it, so the i+1 reports below end
                // exactly at the maximum.
                int tmpcount = Program.badfile.Count;
                if (label1.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(delegate
                    {
                        label1.Text = "正在还原游戏组件，请稍候...";
                        label1.Refresh();
                    }
                    ));
                }
                this.Invoke(new MethodInvoker(delegate
                {
                    pBar1.Maximum = tmpcount;
                }));
                
                backgroundWorker1.ReportProgress(0);
                for (int i = 0; i < tmpcount; i++)
                {
                    string x = Program.badfile[Convert.ToString(i)] as string;
                    // The action depends on the queued index. Core index 3 uses mode 4 and the
                    // other core files use mode 2. Indices 4 and 5 get mode 2 plus
                    // replacefile.replace. From 6 on, the folder's "sh" file is also rewritten by
                    // fileupdatesh and replaced.
                    if (Convert.ToInt32(x) < 4)
                    {
                        if (Convert.ToInt32(x) == 3)
                        {
                            fun.fileupdate(Application.StartupPath + Program.filepath[x].ToString(), Program.filename[x].ToString(), 4);
                        }
                        else
                        {
                            fun.fileupdate(Application.StartupPath + Program.filepath[x].ToString(), Program.filename[x].ToString(), 2);
                        }

                    }

                    else if (Convert.ToInt32(x) >= 6)
                    {
                        fun.fileupdate(Application.StartupPath + Program.filepath[x].ToString(), Program.filename[x].ToString(), 2);
                        //当核心文件完整度出现问题时，强制镜像替换英文文件
                        replacefile.replacefile.replace(Application.StartupPath + Program.filepath[x].ToString(),
                                Application.StartupPath + Program.filepath[x].ToString() + Program.filename[x].ToString());
                        fun.fileupdatesh(Application.StartupPath + Program.filepath[x].ToString(), Program.filename["sh"].ToString(), 2, x);
                        replacefile.replacefile.replace(Application.StartupPath + Program.filepath[x].ToString(),
                                Application.StartupPath + Program.filepath[x].ToString() + Program.filename["sh"].ToString());
                    }
                    else
                    {
                        fun.fileupdate(Application.StartupPath + Program.filepath[x].ToString(), Program.filename[x].ToString(), 2);
                        replacefile.replacefile.replace(Application.StartupPath + Program.filepath[x].ToString(),
                                Application.StartupPath + Program.filepath[x].ToString() + Program.filename[x].ToString());
                    }
                    backgroundWorker1.ReportProgress(i+1);
                }
                System.Threading.Thread.Sleep(1000);
                MessageBox.Show("强制转换为英文成功", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // After every queued file is reverted the check restarts. A pass with no revert is
                // therefore needed before the upgrade loop is reached.
                Program.filestatus.Clear();
                Program.filehash.Clear();

                if (label1.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(delegate
                    {
                        label1.Text = "正在重新校验游戏组件，请稍候...";
                        label1.Refresh();
                    }
                    ));
                }
                backgroundWorker1.ReportProgress(0);
                goto again;
            }

            //解释升级文件
            for (int i = 0; i < Program.orgfile.Count; i++)
            {
                // Once updst is true every later index enters here, but only statuses that select
                // an action below write anything. Example: all "3" except index 8 "5": indices 0
                // to 7 are skipped, 8 is updated in full, and later "3" indices do nothing.
                if (Program.filestatus[Convert.ToString(i)].ToString() == "5" || updst == true)
                {
                    if (updst == false)
                    {
                        MessageBox.Show("存在可升级文件，将开始自动升级", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        backgroundWorker1.ReportProgress(0);
                        this.Invoke(new MethodInvoker(delegate
                        {
                            label1.Text = "正在升级游戏组件，请稍候...";
                            label1.Refresh();
                        }
                        ));
                        pBar1.Maximum = Program.orgfile.Count;
                        updst = true;
                    }
                    // A failure ends the process with its error instead of the success message. A DLC from
                    // index 6 on that is not installed (status "1", no folder to write to) is skipped.
                    try
                    {
                        // The first core index that reaches here updates all four core files
                        // together: 0, 1 and 2 in mode 1 and 3 in mode 3. Setting i to 3 makes the
                        // loop's increment continue at 4, so this block runs at most once and the
                        // bar ends at 4.
                        if (i < 4)
                        {
                            fun.fileupdate(Application.StartupPath + Program.filepath[Convert.ToString(0)].ToString(), Program.filename[Convert.ToString(0)].ToString(), 1);
                            fun.fileupdate(Application.StartupPath + Program.filepath[Convert.ToString(1)].ToString(), Program.filename[Convert.ToString(1)].ToString(), 1);
                            backgroundWorker1.ReportProgress(i + 1);
                            i = 3;
                            if (i == 3)
                            {
                                fun.fileupdate(Application.StartupPath + Program.filepath[Convert.ToString(2)].ToString(), Program.filename[Convert.ToString(2)].ToString(), 1);
                                fun.fileupdate(Application.StartupPath + Program.filepath[Convert.ToString(3)].ToString(), Program.filename[Convert.ToString(3)].ToString(), 3);
                                backgroundWorker1.ReportProgress(i + 1);
                            }
                        }
                        else
                        {
                            // From index 6 on, a status of "1" or "5" updates both the file and
                            // the folder's "sh" file in mode 1, each followed by
                            // replacefile.replace. continue skips the check below.
                            if (i >= 6)
                            {
                                if (Program.filestatus[Convert.ToString(i)].ToString() == "1" ||
                                    Program.filestatus[Convert.ToString(i)].ToString() == "5")
                                {
                                    fun.fileupdate(Application.StartupPath + Program.filepath[Convert.ToString(i)].ToString(), Program.filename[Convert.ToString(i)].ToString(), 1);
                                    replacefile.replacefile.replace(Application.StartupPath + Program.filepath[Convert.ToString(i)].ToString(),
                                        Application.StartupPath + Program.filepath[Convert.ToString(i)].ToString() + Program.filename[Convert.ToString(i)].ToString());
                                    fun.fileupdatesh(Application.StartupPath + Program.filepath[Convert.ToString(i)].ToString(), Program.filename["sh"].ToString(), 1, Convert.ToString(i));
                                    replacefile.replacefile.replace(Application.StartupPath + Program.filepath[Convert.ToString(i)].ToString(),
                                        Application.StartupPath + Program.filepath[Convert.ToString(i)].ToString() + Program.filename["sh"].ToString());
                                    backgroundWorker1.ReportProgress(i + 1);
                                    continue;
                                }
                            }

                            // Reached for indices 4 and 5, and for later indices whose status is
                            // neither "1" nor "5", which then write nothing. Only a "5" here is
                            // updated, without an "sh" file.
                            if (Program.filestatus[Convert.ToString(i)].ToString() == "5")
                            {
                                fun.fileupdate(Application.StartupPath + Program.filepath[Convert.ToString(i)].ToString(), Program.filename[Convert.ToString(i)].ToString(), 1);
                                replacefile.replacefile.replace(Application.StartupPath + Program.filepath[Convert.ToString(i)].ToString(),
                                    Application.StartupPath + Program.filepath[Convert.ToString(i)].ToString() + Program.filename[Convert.ToString(i)].ToString());
                                backgroundWorker1.ReportProgress(i + 1);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exit code 1 marks failure, unlike the exit code 0 used after a
                        // successful upgrade.
                        if (i < 6 || Program.filestatus[Convert.ToString(i)].ToString() != "1")
                        {
                            MessageBox.Show("升级失败：" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            Environment.Exit(1);
                        }
                    }

                }
            }
            // Fills the bar to the file count, which matches the maximum set in the hash pass or
            // the upgrade block.
            backgroundWorker1.ReportProgress(orgfilecount);


            // An upgrade ends the process here, so RunWorkerCompleted and the close are reached
            // only when nothing was upgraded.
            if (updst)
            {
                MessageBox.Show("已成功升级为汉化V2.0版！感谢您对《质量效应3》玩家汉化的持续支持，祝您游戏愉快！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Environment.Exit(0);
            }

            // The worker waits one second before returning; its completion then triggers the close
            // below.
            System.Threading.Thread.Sleep(1000);
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage carries the raw counts passed to ReportProgress. ProgressBar
            // throws if Value falls outside Minimum..Maximum, so each caller keeps its reports
            // within the maximum it last set.
            pBar1.Value = e.ProgressPercentage;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This is the normal end, once a pass finds nothing to revert or upgrade.
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Form1.bgm tracks whether music is playing. While playing, a click pauses it and
            // shows the stop image; otherwise it resumes and shows play. The flag is flipped after
            // each call, so it matches the last action.
            if (Form1.bgm == true)
            {
                Form1.Pause();
                button1.Image = 质量效应3汉化补丁.Properties.Resources.stop;
                Form1.bgm = false;
            }
            else
            {
                Form1.Play();
                button1.Image = 质量效应3汉化补丁.Properties.Resources.play;
                Form1.bgm = true;
            }
        }
    }
}
