// Stand-in for a Briverix serial RFID reader: speaks the reader's text protocol on standard input
// and output (each message ends with \r), to be run behind a pseudo-terminal by reader.sh.
// Its memory and the tags in its field come from a records file, one record a line:
// yyyyMMddHHmmss DATA (DATA in hex); the distinct DATA are the tags in its field.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

class ReaderSim
{
    const string ReaderID = "BX000001";
    static readonly Stream output = Console.OpenStandardOutput();
    static readonly object outputLock = new object();
    static readonly Dictionary<string, string> settings = new Dictionary<string, string> { { "0", "01" }, { "1", "01" }, { "2", "00" }, { "3", "04" } };
    static List<string[]> records = new List<string[]>();
    static List<string> field;
    static int sent, nextPolled;
    static volatile bool reading;

    static void Main(string[] args)
    {
        foreach (string line in File.ReadAllLines(args[0]))
        {
            string[] record = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (record.Length == 2)
            {
                records.Add(record);
            }
        }
        field = records.Select(record => record[1]).Distinct().ToList();
        new Thread(ReadRounds) { IsBackground = true }.Start();

        Stream input = Console.OpenStandardInput();
        StringBuilder command = new StringBuilder();
        int b;
        while ((b = input.ReadByte()) >= 0)
        {
            if (b == '\r')
            {
                Answer(command.ToString());
                command.Clear();
            }
            else if (b != '\n')
            {
                command.Append((char)b);
            }
        }
    }

    static void Send(string message)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(message + "\r");
        lock (outputLock)
        {
            output.Write(bytes, 0, bytes.Length);
            output.Flush();
        }
    }

    static string Record(string command, int index)
    {
        string[] record = records[index];
        return command + index.ToString("D4") + record[0] + ReaderID + (record[1].Length / 2).ToString("X2") + record[1];
    }

    static void Answer(string command)
    {
        if (command.Length < 2)
        {
            return;
        }
        string code = command.Substring(0, 2);
        switch (code)
        {
            case "00": Send("00" + "1.05"); break;
            case "01": Send("01" + "2.0"); break;
            case "02": Send("02" + ReaderID); break;
            case "03": Send("03" + "PR100USB"); break;
            case "04": Send("04" + (reading ? "04" : "01")); break;
            case "05": Send("05" + sent.ToString("X4") + records.Count.ToString("X4")); break;
            case "06": Send("06" + sent.ToString("X4")); break;
            case "10":
            case "11":
            case "12":
            case "13":
                settings[code.Substring(1)] = command.Substring(2);
                Send(code);
                break;
            case "20":
            case "21":
            case "22":
            case "23":
                Send(code + settings[code.Substring(1)]);
                break;
            case "30": reading = false; Send("30"); break;
            case "31": Send("31"); reading = true; break;
            case "32":
                if (field.Count > 0)
                {
                    Send(field[nextPolled++ % field.Count]);
                    Send("32");
                }
                break;
            case "60": Send(sent < records.Count ? Record("60", sent++) : "60"); break;
            case "61":
                int index;
                Send(int.TryParse(command.Substring(2), out index) && index >= 0 && index < records.Count ? Record("61", index) : "61");
                break;
            case "62": records.Clear(); sent = 0; Send("62"); break;
        }
    }

    // While reading, sends every tag in the field, round after round.
    static void ReadRounds()
    {
        while (true)
        {
            Thread.Sleep(300);
            foreach (string tag in field)
            {
                if (reading)
                {
                    Send(tag);
                }
            }
        }
    }
}
