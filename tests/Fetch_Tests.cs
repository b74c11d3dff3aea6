using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

public class Fetch_Tests : Scene_Test
{
    static int Free_Port()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void Fetch_rewrites_weapon_data_from_the_api_and_removes_its_button()
    {
        int port = Free_Port();
        using HttpListener server = new HttpListener();
        server.Prefixes.Add($"http://127.0.0.1:{port}/");
        server.Start();
        Task.Run(() =>
        {
            HttpListenerContext context = server.GetContext();
            byte[] body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "weapons"));
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        });
        scene.grab.url = $"http://127.0.0.1:{port}/weapons";
        // On a machine whose numbers read "0,6" the file still holds "0.6" and reads back as 0.6.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;

        Assert.Equal("Buttons: simulate, add_foe, renew, quit\n", Run("click fetch"));
        string[] rows = File.ReadAllLines("Assets/Resources/weapon_data.csv");
        Assert.Equal(new[] { "Kestrel Rifle,Rifle", "Longbow,Rifle", "Viper Pistol,Secondary", "Disc Thrower,Throwing", "Broadsword,Melee" },
            rows.Skip(1).Select(row => string.Join(",", row.Split(',').Take(2))));
        Assert.StartsWith("Longbow,Rifle,35,2,1,1,1,0.6,30,30,120,50,0,0,0,0,0,0,0,100,", rows[2]);

        Assert.Equal(0.6f, new Weapon_Dictionary(string.Join("\n", rows) + "\n").Weapons["Longbow"].reload);

        scene = new Scene();
        Assert.Contains("Best Weapon: Viper Pistol", Run("pick type Secondary", "set weapon1 Viper Pistol", "set slots 2", "click simulate"));
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Fact]
    public void A_failed_fetch_leaves_the_file_and_the_button()
    {
        string weapons = File.ReadAllText("Assets/Resources/weapon_data.csv");
        scene.grab.url = $"http://127.0.0.1:{Free_Port()}/weapons";
        Assert.Equal("Buttons: simulate, add_foe, fetch, renew, quit\n", Run("click fetch"));
        Assert.Equal(weapons, File.ReadAllText("Assets/Resources/weapon_data.csv"));
    }
}
