using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Data_Acquisition.Tests
{
    // Answers the program's windows from a timer on the test's own thread: each step waits for a
    // window not answered yet to come on top, acts on it and hands on to the next step.
    sealed class Windows : IDisposable
    {
        readonly Queue<Func<Form, bool>> steps;
        readonly HashSet<Form> answered = new HashSet<Form>();
        readonly Timer timer = new Timer { Interval = 200 };

        public Windows(params Func<Form, bool>[] steps)
        {
            this.steps = new Queue<Func<Form, bool>>(steps);
            timer.Tick += delegate
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Visible);
                if (top != null && !answered.Contains(top) && this.steps.Count > 0 && this.steps.Peek()(top))
                {
                    answered.Add(top);
                    this.steps.Dequeue();
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
            Assert.Empty(steps);
        }

        // A message box with this caption: presses the button with this text.
        public static Func<Form, bool> Box(string caption, string button)
        {
            return form =>
            {
                Button pressed = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == button);
                if (form.GetType().Name != "MessageBoxForm" || form.Text != caption || pressed == null)
                {
                    return false;
                }
                form.BeginInvoke(new Action(pressed.PerformClick));
                return true;
            };
        }

        // A window of type T: reads what the test needs of it, then acts on it later, off the timer.
        public static Func<Form, bool> On<T>(Action<T> act) where T : Form
        {
            return form =>
            {
                if (form.GetType() != typeof(T))
                {
                    return false;
                }
                form.BeginInvoke(new Action(() => act((T)form)));
                return true;
            };
        }

        public static DataGridView Grid(Form form)
        {
            return form.Controls.OfType<DataGridView>().Single();
        }
    }

    static class Run
    {
        // Runs the start with these arguments and gives its exit code and what it printed.
        public static int Program(out string output, params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                return Data_Acquisition.Program.Main(args);
            }
            finally
            {
                Console.SetOut(console);
                output = writer.ToString();
            }
        }

        public static DBOperation Database()
        {
            string folder = ApplicationDataFolders.AllUsersApplicationData();
            Directory.CreateDirectory(folder);
            new DBOperation().createAccessDatabase(folder + "\\RFIDData.mdb");
            return new DBOperation();
        }

        public static string NewTable(string name)
        {
            Database();
            new DBTable(name).CreateTable();
            return name;
        }
    }

    // The reader stand-in (stubs/reader.sh) on a pseudo-terminal of its own, named after the test.
    sealed class SimulatedReader : IDisposable
    {
        public readonly string Port;
        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly Process process;

        public SimulatedReader(string name, params string[] records)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "records.txt"), records);
            Port = Path.Combine(folder, name);
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs/reader.sh")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            process = StartDevice("\"" + root + "/stubs/reader.sh\" \"" + Port + "\" \"" + folder + "/records.txt\"");
        }

        // Starts bash with these arguments, without the program's LD_PRELOAD, and waits for its
        // first line: the device is then on its port.
        public static Process StartDevice(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("bash", arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables.Remove("LD_PRELOAD");
            Process process = Process.Start(start);
            process.StandardOutput.ReadLine();
            return process;
        }

        public int Run(out string output, params string[] command)
        {
            return Tests.Run.Program(out output, new[] { Port, "9600" }.Concat(command).ToArray());
        }

        public void Dispose()
        {
            Process.Start("kill", process.Id.ToString()).WaitForExit();
            process.WaitForExit();
            Directory.Delete(folder, true);
        }
    }

    // A device on a pseudo-terminal that answers nothing, kept open like the reader stand-in's.
    sealed class SilentDevice : IDisposable
    {
        public readonly string Port = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly Process process;

        public SilentDevice()
        {
            process = SimulatedReader.StartDevice("-c 'socat pty,raw,echo=0,link=" + Port + " SYSTEM:\"cat >/dev/null\" & while [ ! -e " + Port + " ]; do sleep 0.1; done; exec 3<>" + Port + "; echo; wait'");
        }

        public void Dispose()
        {
            Process.Start("pkill", "-P " + process.Id).WaitForExit();
            process.WaitForExit();
        }
    }
}
