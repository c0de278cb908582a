// The host's part for one run: seeds the company database, plays the client (starts the add-on,
// opens and selects a CALLAZA_FDBGND form, shuts down) and prints what the client shows.
using System;
using System.IO;
using System.Threading;
using Microsoft.Data.Sqlite;
using SAPbouiCOM;

string seed = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "company.sql");
string connectionString = "Data Source=company;Mode=Memory;Cache=Shared";
using SqliteConnection database = new SqliteConnection(connectionString);
database.Open();
using (SqliteCommand command = database.CreateCommand())
{
    command.CommandText = File.ReadAllText(seed);
    command.ExecuteNonQuery();
}

SboGuiApi api = new SboGuiApi();
api.Connect(connectionString);
Application client = api.GetApplication();
Thread addOn = new Thread(() => CALLAZA.BANKA.CALLAZA_AddOn.Main(new[] { connectionString }));
addOn.Start();
SpinWait.SpinUntil(() => client.AddOnConnected);
Console.WriteLine("Add-on connected.");

Form form = client.Forms.Add("CALLAZA_FDBGND");
form.Select();
Console.WriteLine($"Form {form.UniqueID} of type {form.TypeEx}: {(form.Visible ? "shown" : "hidden")}");
foreach (string menu in new[] { "1281", "1282", "1290", "1289", "1288", "1291" })
{
    try
    {
        client.ActivateMenuItem(menu);
        Console.WriteLine($"Toolbar menu {menu}: runs");
    }
    catch (InvalidOperationException exc)
    {
        Console.WriteLine($"Toolbar menu {menu}: refused ({exc.Message})");
    }
}

client.Close();
addOn.Join();
Console.WriteLine("Client shut down; the add-on has ended.");
