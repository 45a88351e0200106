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

    // Puts a Ping.exe running the given shell lines first on PATH, then shows a host form holding a NetP.
    static NetP Host(string script)
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "Ping.exe"), "#!/bin/sh\n" + script + "\n");
        Process.Start("chmod", "+x " + Path.Combine(dir, "Ping.exe")).WaitForExit();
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
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void ShowsEachReplyUntilTheFourthMissInARow()
    {
        string[] lines = { "Pinging www.baidu.com [127.0.0.1] with 1 bytes of data:",
            "Reply from 127.0.0.1: bytes=1 time=23ms TTL=52", Miss, Miss, Miss,
            "Reply from 127.0.0.1: bytes=1 time=5ms TTL=52", Miss, Miss, Miss, Miss };
        NetP net = Host(string.Concat(lines.Select(l => "echo '" + l + "'\n")));
        Label label = net.Controls.OfType<Label>().Single();
        PictureBox icon = net.Controls.OfType<PictureBox>().Single();
        var seen = new List<string>();
        var icons = new List<Image>();
        label.TextChanged += (s, e) => { seen.Add(label.Text); icons.Add(icon.Image); };
        Pump(() => seen.Count == 4, 20);
        net.StopNet();
        net.ParentForm.Close();
        Assert.Equal(new[] { "网速:0 ms", "网速:23 ms", "网速:5 ms", "网速:0 ms" }, seen);
        Assert.NotNull(icons[0]);
        Assert.NotSame(icons[0], icons[1]);
        Assert.Same(icons[1], icons[2]);
        Assert.Same(icons[0], icons[3]);
    }
}
