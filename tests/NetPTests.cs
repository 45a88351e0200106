/*
 * Tests the NetP control against a fake Ping.exe written as a shell script, so each test decides
 * which ping lines the control reads. Host puts that script first on PATH and shows the control in
 * a form. Pump runs the message loop until a condition holds or time runs out, because the
 * control's updates arrive through events. The tests check the label text and icon each reply
 * produces, and that StopNet, closing the form or disposing the control ends both the run-time
 * updates and the ping process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Client.Pub.NetPing;
using Xunit;

public class NetPTests
{
    const string Miss = "Request timed out.";
    // A Ping.exe that prints a miss every 0.2 s until it is killed.
    const string Endless = "while :; do echo '" + Miss + "'; sleep 0.2; done";
    /// <summary>
    /// A new folder for each test instance, so a search for its path finds only this test's ping
    /// process.
    /// </summary>
    string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    // Puts a Ping.exe running the given shell lines first on PATH, then shows a host form holding a NetP.
    NetP Host(string script)
    {
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "Ping.exe"), "#!/bin/sh\n" + script + "\n");
        // Without the execute bit the script could not be started as a program.
        Process.Start("chmod", "+x " + Path.Combine(dir, "Ping.exe")).WaitForExit();
        // The folder is prepended with a colon separator, so on this Unix-style PATH the script is
        // found before any other Ping.exe.
        Environment.SetEnvironmentVariable("PATH", dir + ":" + Environment.GetEnvironmentVariable("PATH"));
        // The control reads its icons from the host program's folder, here the test host's.
        string icons = Path.Combine(Application.StartupPath, "Images", "sys");
        Directory.CreateDirectory(icons);
        foreach (string gif in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images", "sys")))
            File.Copy(gif, Path.Combine(icons, Path.GetFileName(gif)), true);
        NetP net = new NetP();
        Form form = new Form();
        form.Controls.Add(net);
        form.Show();
        return net;
    }

    static void Pump(Func<bool> done, int seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < end)
        {
            // Lets pending events and invoked calls reach the control while the test waits.
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void ShowsEachReplyUntilTheFourthMissInARow()
    {
        string[] lines = { "Pinging www.baidu.com [127.0.0.1] with 1 bytes of data:",
            "Reply from 127.0.0.1: bytes=1 time=23ms TTL=52", Miss, Miss, Miss,
            "Reply from 127.0.0.1: bytes=1 time<1ms TTL=64", Miss, Miss, Miss, Miss };
        NetP net = Host(string.Concat(lines.Select(l => "echo '" + l + "'\n")));
        Label label = net.Controls.OfType<Label>().Single();
        PictureBox icon = net.Controls.OfType<PictureBox>().Single();
        var seen = new List<string>();
        var icons = new List<Image>();
        label.TextChanged += (s, e) => { seen.Add(label.Text); icons.Add(icon.Image); };
        Pump(() => seen.Count == 4, 20);
        net.StopNet();
        net.ParentForm.Close();
        // Three misses in a row leave 23 ms showing and raise no change, and the fourth resets the
        // label to 0. The time<1ms reply is expected to read as 1 ms.
        Assert.Equal(new[] { "网速:0 ms", "网速:23 ms", "网速:1 ms", "网速:0 ms" }, seen);
        Assert.NotNull(icons[0]);
        Assert.NotSame(icons[0], icons[1]);
        Assert.Same(icons[1], icons[2]);
        // The icon shown after the fourth miss must be the same one shown at the start.
        Assert.Same(icons[0], icons[3]);
    }

    [Fact]
    public void StopNetEndsTheLoopWhoseRunTimeAdvancedUntilThen()
    {
        NetP net = Host(Endless);
        Pump(() => net.GetCurRunTime != default(DateTime), 10);
        DateTime first = net.GetCurRunTime;
        Pump(() => net.GetCurRunTime > first, 10);
        Assert.True(net.GetCurRunTime > first);
        AssertStops(net, net.StopNet);
        net.ParentForm.Close();
    }

    [Fact]
    public void ClosingTheHostFormOrDisposingTheControlEndsTheLoop()
    {
        NetP net = Host(Endless);
        Pump(() => net.GetCurRunTime != default(DateTime), 10);
        AssertStops(net, net.ParentForm.Close);
        net = Host(Endless);
        Form form = net.ParentForm;
        Pump(() => net.GetCurRunTime != default(DateTime), 10);
        AssertStops(net, net.Dispose);
        form.Close();
    }

    void AssertStops(NetP net, Action stop)
    {
        Assert.True(PingRuns());
        stop();
        DateTime last = net.GetCurRunTime;
        // Gives a loop that is still running two seconds to move the run time. The next line
        // requires that it did not move.
        Pump(() => net.GetCurRunTime != last, 2);
        Assert.Equal(last, net.GetCurRunTime);
        Assert.False(PingRuns());
    }

    bool PingRuns()
    {
        Process pgrep = Process.Start("pgrep", "-f " + dir);
        pgrep.WaitForExit();
        // pgrep exits with 0 only when some process's full command line contains the folder path.
        return pgrep.ExitCode == 0;
    }
}
