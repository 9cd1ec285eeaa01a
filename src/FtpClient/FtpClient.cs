/*
 * Speaks FTP over one TCP control connection. Each command goes through Send, which writes an
 * ASCII line ending in CRLF and returns the final reply line. Transfers first open a data
 * connection through EPSV, then read the completion reply once that stream is closed. Connect must
 * run first, because it creates the reader and consumes the server greeting.
 */
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
namespace Bralalor.Net.Ftp;

public record FtpPathItem(string Name, bool IsFile);

public class FtpClient(string host, int port, string user, string password) : IDisposable
{
    TcpClient tcp = new();
    StreamReader reader;
    public string CurrentDir { get; private set; }

    public void Connect()
    {
        tcp.Connect(host, port);
        reader = new(tcp.GetStream());
        Reply();
    }

    public void Login()
    {
        Send("USER " + user);
        Send("PASS " + password);
        Send("TYPE I");
    }

    public void ChangeDir(string path)
    {
        Send("CWD " + path);
        GetCurrentDir();
    }

    /// <summary>
    /// The PWD reply quotes the path, so for 257 "/pub" is current, splitting on '"' puts /pub at
    /// index 1.
    /// </summary>
    public string GetCurrentDir() => CurrentDir = Send("PWD").Split('"')[1];
    public void CreateDir(string path) => Send("MKD " + path);
    public void DeleteDir(string path) => Send("RMD " + path);
    public void Disconnect() => Send("QUIT");
    public void Dispose() => tcp.Dispose();

    public void RenamePath(string path, string newPath)
    {
        Send("RNFR " + path);
        Send("RNTO " + newPath);
    }

    public List<FtpPathItem> List()
    {
        var items = new List<FtpPathItem>();
        using (var data = new StreamReader(Data("LIST")))
        {
            string line;
            while ((line = data.ReadLine()) != null)
                items.AddRange(line.Split(' ', 9, StringSplitOptions.RemoveEmptyEntries).Skip(8).Select(name => new FtpPathItem(name, line[0] != 'd')));
        }
        Reply();
        return items;
    }

    public void StoreFile(string localFile, string remoteFile)
    {
        using (var file = File.OpenRead(localFile))
        using (var data = Data("STOR " + remoteFile))
            file.CopyTo(data);
        Reply();
    }

    Stream Data(string command)
    {
        // An EPSV reply such as 229 Entering Extended Passive Mode (|||6446|) splits on '|' with
        // 6446 at index 3, and that port is opened on the same host.
        var data = new TcpClient(host, int.Parse(Send("EPSV").Split('|')[3]));
        Send(command);
        return data.GetStream();
    }

    string Send(string command)
    {
        Trace.WriteLine(command.StartsWith("PASS") ? "PASS" : command);
        tcp.GetStream().Write(Encoding.ASCII.GetBytes(command + "\r\n"));
        return Reply();
    }

    string Reply()
    {
        var line = reader.ReadLine();
        Trace.WriteLine(line);
        // Continuation lines of a multi-line reply lack a code followed by a space, so they are
        // skipped until the final line arrives.
        if (line.Length < 4 || line[3] != ' ' || !line[..3].All(char.IsDigit))
            return Reply();
        if (line[0] is '4' or '5')
            throw new IOException(line);
        return line;
    }
}
