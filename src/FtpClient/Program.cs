/*
 * Runs one pass of FTP operations against a server given as the first argument, or a fixed
 * address, on port 21 with user and password "ftp", and prints the elapsed time. It logs in, lists
 * the root, creates a uniquely named directory and changes into and back out of it, renames it,
 * uploads a file, and deletes the renamed directory.
 */
using Bralalor;
using Bralalor.Utility;
using System;
using System.Collections.Generic;
namespace Bralalor.Net.Ftp
{
    class Program
    {
        static void Main(string[] args)
        {
            // Sends Trace output to the console.
            System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.ConsoleTraceListener());
            var counter = new TimeCounter();
            counter.Start();
            // The using block disposes the client even if a later step throws.
            using (var client = new FtpClient(args.Length > 0 ? args[0] : "172.22.60.126", 21, "ftp", "ftp"))
            {
                // Connect must run before Login.
                client.Connect();
                client.Login();

                // This loop runs exactly once.
                for (int i = 0; i < 1; i++)
                {

                    client.GetCurrentDir();
                    client.ChangeDir("/");

                    List<FtpPathItem> items = client.List();
                    foreach (var item in items)
                    {
                        if (item.IsFile)
                            Console.WriteLine("<FILE> " + item.Name);
                        else
                            Console.WriteLine("<DIR> " + item.Name);

                    }

                    var path = ShortGuid.Create().ToShortString();
                    client.CreateDir(path);
                    client.ChangeDir(path);
                    Console.WriteLine("CURRENT DIR:" + client.CurrentDir);
                    
                    // Returns to the parent so that the relative names path and newPath refer to
                    // the created directory.
                    client.ChangeDir("..");

                    var newPath = ShortGuid.Create().ToShortString();
                    client.RenamePath(path, newPath);

                    string localFile = @"nba.jpg";
                    string relFile = "nba.jpg";
                    client.StoreFile(localFile, relFile);

                    client.DeleteDir(newPath);
                }
                // The time covers everything from connecting to deleting the directory, and stops
                // before waiting for Enter.
                counter.Stop();
                Console.WriteLine("TIME:" + counter.Milliseconds + "ms");
                Console.WriteLine("Press enter key to exit.");
                Console.ReadLine();
                // Disconnect runs only after Enter is pressed.
                client.Disconnect();
            }
        }
    }
}
