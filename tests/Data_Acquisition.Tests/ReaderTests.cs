/*
 * End-to-end tests of the program and of BriverixReader against SimulatedReader, which serves a
 * records file on its own named port. Each test uses its own port name, and that name is also the
 * database table the program writes to. Windows scopes answer the forms and message boxes, and
 * InTime fails a test whose call would otherwise hang. The tests cover info and set, live reading,
 * polling, download with its duplicate filter, saving and erasing, and commands sent during
 * reading. They also cover timeouts against a device that never answers and the error for a
 * missing port.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Data_Acquisition.Tests
{
    public class ReaderTests
    {
        /// <summary>
        /// Each entry is a timestamp and hex data separated by a space, one simulated record; all
        /// three data values differ.
        /// </summary>
        static readonly string[] Records = { "20261214093000 E2003412013A0B00", "20261214093105 3000E2801160", "20261214101500 E2003412013A0B01" };

        // Stands for the user pressing Enter some time after the reading started.
        sealed class EnterLater : TextReader
        {
            public override string ReadLine()
            {
                // The delay lets the reader send tags for a while, so Read stores several rounds
                // before Enter stops it.
                Thread.Sleep(1500);
                return "";
            }
        }

        // Runs the call on another thread, which must end within ten seconds.
        static Task InTime(Action call)
        {
            Task task = Task.Run(call);
            // WaitOne returns false after ten seconds and the assert fails. The task is returned
            // so callers can inspect its Exception.
            Assert.True(((IAsyncResult)task).AsyncWaitHandle.WaitOne(10000));
            return task;
        }

        /// <summary>
        /// Runs "download" with the given arguments, captures every grid row of Form_DownloadData
        /// as "data type date time", and closes the form so the program can exit. Any remaining
        /// message box is answered "No".
        /// </summary>
        static string[] Download(SimulatedReader reader, params string[] command)
        {
            string[][] rows = null;
            string output;
            using (new Windows(
                Windows.On<Form_DownloadData>(form =>
                {
                    rows = Windows.Grid(form).Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray()).ToArray();
                    form.Close();
                }),
                Windows.Box("", "No")))
            {
                Assert.Equal(0, reader.Run(out output, new[] { "download" }.Concat(command).ToArray()));
            }
            return rows.Select(row => string.Join(" ", row)).ToArray();
        }

        [Fact]
        public void InfoGivesTheReadersIdentityAndSettings()
        {
            using (SimulatedReader reader = new SimulatedReader("ttyInfo", Records))
            {
                string output;

                Assert.Equal(0, reader.Run(out output, "info"));
                // "Waiting" and "Busy: False" hold because no reading has been started.
                Assert.Equal(new[] { "Firmware: 1.05", "Hardware version: 2.0", "Reader ID: BX000001", "Model: PR100USB", "Status: Waiting",
                    "Busy: False", "Flash memory offset: 0000", "Tag type: ISO18000‐6C(EPC Class1 Gen2)", "Bank: 01", "Start address: 00", "Data length: 04" },
                    output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        [Fact]
        public void SettingsWrittenAreReadBack()
        {
            using (SimulatedReader reader = new SimulatedReader("ttySet", Records))
            {
                string output;

                // START 10 and LENGTH 12 must read back as hex "0A" and "0C", and "False" must not
                // appear, so every write reported success.
                Assert.Equal(0, reader.Run(out output, "set", "00", "03", "10", "12"));
                Assert.DoesNotContain("False", output);
                reader.Run(out output, "info");
                Assert.Contains("Tag type: ISO18000‐6B", output);
                Assert.Contains("Bank: 03", output);
                Assert.Contains("Start address: 0A", output);
                Assert.Contains("Data length: 0C", output);
            }
        }

        [Fact]
        public void LiveReadingSavesEachTagUnderTheSession()
        {
            using (SimulatedReader reader = new SimulatedReader("ttyRead", Records))
            {
                TextReader console = Console.In;
                // Read waits on Console.ReadLine, so Console.In is swapped for EnterLater; finally
                // puts the console back even if the run fails.
                Console.SetIn(new EnterLater());
                string output;
                try
                {
                    Assert.Equal(0, reader.Run(out output, "read", "Shift1"));
                }
                finally
                {
                    Console.SetIn(console);
                }

                DataTable saved = Run.Database().GetDataBySessionID("Shift1", "ttyRead", true);
                // Every round sends every tag in the field and Read keeps repeats, so the count is
                // at least the three distinct tags, and the printed count must equal the stored
                // count.
                Assert.True(saved.Rows.Count >= 3);
                Assert.Contains(saved.Rows.Count + " tag(s) saved under Shift1", output);
                Assert.Equal(new[] { "3000E2801160", "E2003412013A0B00", "E2003412013A0B01" },
                    saved.Rows.Cast<DataRow>().Select(r => (string)r["RFID_Data"]).Distinct().OrderBy(t => t));
                Assert.All(saved.Rows.Cast<DataRow>(), r => Assert.Equal("Gen2_EPC", r["Data_Type"]));
                Assert.Contains("E2003412013A0B01", output);
            }
        }

        [Fact]
        public void PollingGivesOneTagAndAnEmptyFieldTimesOut()
        {
            string output;
            using (SimulatedReader reader = new SimulatedReader("ttyPoll", Records))
            {
                Assert.Equal(0, reader.Run(out output, "poll"));
                // With records present, the poll must print exactly the first tag.
                Assert.Equal("E2003412013A0B00", output.Trim());
            }
            // With no records, nothing is in the reader's field, so the poll must time out: exit
            // code 1 and "timed out" in the output, after an OK box.
            using (SimulatedReader reader = new SimulatedReader("ttyPollEmpty"))
            using (new Windows(Windows.Box("", "OK")))
            {
                Assert.Equal(1, reader.Run(out output, "poll"));
                Assert.Contains("timed out", output);
            }
        }

        [Fact]
        public void DownloadGivesTheNewRecordsThenNothingNew()
        {
            using (SimulatedReader reader = new SimulatedReader("ttyNew", Records))
            {
                // The first plain download gives all three records as new, a second gives none,
                // and "all" brings all three back. Times appear to the minute.
                Assert.Equal(new[] { "E2003412013A0B00 Gen2_EPC 12/14/2026 09:30", "3000E2801160 Gen2_EPC 12/14/2026 09:31", "E2003412013A0B01 Gen2_EPC 12/14/2026 10:15" }, Download(reader));
                Assert.Empty(Download(reader));
                Assert.Equal(3, Download(reader, "all").Length);
            }
        }

        [Fact]
        public void DownloadSkipsDataAlreadyDownloadedOrStored()
        {
            using (SimulatedReader reader = new SimulatedReader("ttyRepeat", "20261214093000 AA01", "20261214093100 BB02", "20261214093200 AA01"))
            {
                Run.NewTable("ttyRepeat");
                Run.Database().addNewData("BB02", "1", "0", "12/14/2026 09:00", "Earlier", "ttyRepeat", "EPC");

                // AA01 appears twice and BB02 is already stored, so only the first AA01 may be
                // shown.
                Assert.Equal(new[] { "AA01 Gen2_EPC 12/14/2026 09:30" }, Download(reader, "all"));
            }
        }

        [Fact]
        public void SavingTheDownloadStoresItUnderTheSessionAndErasesTheReader()
        {
            using (SimulatedReader reader = new SimulatedReader("ttySave", Records))
            {
                string output;
                using (new Windows(
                    Windows.On<Form_DownloadData>(form =>
                    {
                        // Saves from the download window, enters the session "Dock 7", confirms
                        // the erase, and answers the final box. The saved rows must come newest
                        // first, and the reader must hold no records afterwards.
                        form.Controls.OfType<ToolStrip>().SelectMany(bar => bar.Items.Cast<ToolStripItem>()).Single(item => item.Text == "Save to database").PerformClick();
                        form.Close();
                    }),
                    Windows.On<SessionIDDlg>(dialog =>
                    {
                        dialog.comboBox_SessionID.Text = "Dock 7";
                        dialog.AcceptButton.PerformClick();
                    }),
                    Windows.Box("Erase Memory?", "Yes"),
                    Windows.Box("", "OK")))
                {
                    Assert.Equal(0, reader.Run(out output, "download"));
                }

                DataTable saved = Run.Database().GetDataBySessionID("Dock 7", "ttySave", false);
                Assert.Equal(new[] { "E2003412013A0B01", "3000E2801160", "E2003412013A0B00" }, saved.Rows.Cast<DataRow>().Select(r => (string)r["RFID_Data"]));
                Assert.Equal(new DateTime(2026, 12, 14, 10, 15, 0), saved.Rows[0]["Timestamp"]);
                Assert.Empty(Download(reader, "all"));
            }
        }

        [Fact]
        public void EraseEmptiesTheMemoryOnlyWhenConfirmed()
        {
            using (SimulatedReader reader = new SimulatedReader("ttyErase", Records))
            {
                string output;
                // Answering "No" must leave the memory as it was ("Erased: False"); "Yes" must
                // erase it, after which even "all" gives nothing.
                using (new Windows(Windows.Box("Erase Memory?", "No")))
                {
                    Assert.Equal(0, reader.Run(out output, "erase"));
                }
                Assert.Contains("Erased: False", output);
                using (new Windows(Windows.Box("Erase Memory?", "Yes"), Windows.Box("", "OK")))
                {
                    Assert.Equal(0, reader.Run(out output, "erase"));
                }
                Assert.Contains("Erased: True", output);
                Assert.Empty(Download(reader, "all"));
            }
        }

        [Fact]
        public void CommandsWhileReadingAreAnsweredAndTheReadingGoesOn()
        {
            using (SimulatedReader device = new SimulatedReader("ttyBusy", Records))
            {
                BriverixReader reader = new BriverixReader(device.Port, 9600, "ttyBusy", "", BriverixReaderInfoList.ModelList[0], new BriverixReaderAdvancedSetting());
                System.Collections.Concurrent.ConcurrentQueue<string> tags = new System.Collections.Concurrent.ConcurrentQueue<string>();
                reader.DataReceivingEvent += arg => tags.Enqueue(arg.m_RFIDData);
                string status = null;
                bool set = false;

                // Status and settings are asked for while reading; they must be answered within
                // ten seconds, and tags must keep arriving afterwards. The same SerialPort object
                // must still be in use, so the reader did not reconnect.
                reader.StartRead(0, "S");
                System.IO.Ports.SerialPort port = reader.SPort;
                InTime(() => { status = reader.GetReaderStatus(); set = reader.SetBank("02"); });
                int before = tags.Count;
                Thread.Sleep(1000);
                Assert.True(tags.Count > before);
                Assert.Same(port, reader.SPort);
                reader.StopRead();
                reader.Disconnect();

                // The status read during reading must be READING, and after Disconnect the status
                // must be DISCONNECTED.
                Assert.Equal(ReaderStatusEnum.READING, status);
                Assert.True(set);
                Assert.All(tags, tag => Assert.Contains(tag, Records.Select(r => r.Split(' ')[1])));
                Assert.Equal(ReaderStatusEnum.DISCONNECTED, reader.Status);
            }
        }

        [Fact]
        public void SettingAndStartingTimeOutWhenTheReaderDoesNotAnswer()
        {
            using (SilentDevice device = new SilentDevice())
            {
                BriverixReader reader = new BriverixReader(device.Port, 9600, "ttySilent", "", BriverixReaderInfoList.ModelList[0], new BriverixReaderAdvancedSetting());

                // The silent device never answers, so both calls must end in a TimeoutException,
                // which the task wraps as its inner exception. ReseteConnection leaves the port to
                // be released.
                Assert.IsType<TimeoutException>(InTime(() => reader.SetBank("02")).Exception.InnerException);
                Assert.IsType<TimeoutException>(InTime(reader.StartAutoReading).Exception.InnerException);
                reader.ReseteConnection();
            }
        }

        [Fact]
        public void AnAbsentPortEndsInTheDriversOwnError()
        {
            string output;

            // The port path does not exist, so Main's catch must print a message containing "can't
            // connect to" and the port, and return 1.
            Assert.Equal(1, Run.Program(out output, "/nonexistent/ttyNone", "9600", "info"));
            Assert.Contains("can't connect to /nonexistent/ttyNone", output);
        }
    }
}
