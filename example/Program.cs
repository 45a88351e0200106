// A host form holding the NetP control.
using System.Windows.Forms;
using Client.Pub.NetPing;

static class Program
{
    static void Main()
    {
        Form form = new Form { Text = "NetP" };
        form.Controls.Add(new NetP());
        Application.Run(form);
    }
}
