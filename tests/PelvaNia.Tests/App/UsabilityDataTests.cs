/*
 * Checks the usability data format and its writer. The first two tests write a header and one task
 * record into a memory stream with UEIPSerializeUtils, read them back and compare them, and check
 * that other bytes are refused. The third test points the writer's upload address at a local
 * HttpListener. It then backdates the first recorded selection by eight days and watches the next
 * write send the file by POST. The writer's file and the upload setting are shared, so both are
 * put back in the finally block.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using PelvaNia.Properties;
using UEIPVer2;
using Xunit;

namespace PelvaNia.Tests.App
{
    /// <summary>
    /// The usability data: the UEIPVer2 file format, and UsabilityWriter, which MainWindow feeds
    /// with every task selection and which sends the file on once a week.
    /// </summary>
    public class UsabilityDataTests
    {
        [Fact]
        public void AHeaderAndItsTaskRecordsReadBackAsWritten()
        {
            UEIPSerializeUtils utils = new UEIPSerializeUtils();
            UEIPFileHdr hdr = new UEIPFileHdr { User_ID = Guid.NewGuid(), App_ID = "PelvaNia", App_Version = "7.0.0.0",
                App_First_Run = new DateTime(2010, 5, 1, 8, 30, 0, DateTimeKind.Local), Suite_TLA = "STE", Suite_Version = "7.1", Build_Lang = "ENU" };
            UEIPTaskRec rec = new UEIPTaskRec { Task_ID = Guid.NewGuid(), Task_Time = DateTime.Now };
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // Each Serialize call here, and each Unserialize call below, is expected to return
            // nonzero.
            Assert.NotEqual(0, utils.Serialize(hdr, bw));
            Assert.NotEqual(0, utils.Serialize(rec, bw));

            // The reader works over the same stream the writer filled, so what is read back is
            // exactly the bytes written above.
            BinaryReader br = new BinaryReader(ms);
            Assert.True(utils.IsFileThisType(br));
            UEIPFileHdr hdrRead = new UEIPFileHdr();
            UEIPTaskRec recRead = new UEIPTaskRec();
            Assert.NotEqual(0, utils.Unserialize(hdrRead, br));
            Assert.NotEqual(0, utils.Unserialize(recRead, br));
            Assert.True(hdr == hdrRead);
            Assert.True(rec == recRead);
            // Position equal to Length shows that the header and the record together use up every
            // written byte, with nothing left over.
            Assert.Equal(ms.Length, ms.Position);
        }

        [Fact]
        public void OtherFilesAreRefused()
        {
            Assert.False(new UEIPSerializeUtils().IsFileThisType(new BinaryReader(new MemoryStream(new byte[64]))));
        }

        [Fact]
        public void SelectionsAreRecordedAndSentOnAWeekAfterTheFirst()
        {
            UsabilityWriter writer = new UsabilityWriter();
            // Clears any file a previous run left, so the entries read back are only the ones
            // written below.
            writer.RemoveFile();
            string uploadUrl = Settings.Default.UEIPUploadURL;
            // Binding to port 0 lets the system choose a free port; the listener is stopped again
            // so the HttpListener can take that port.
            TcpListener port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string prefix = string.Format("http://127.0.0.1:{0}/ueip/", ((IPEndPoint)port.LocalEndpoint).Port);
            port.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add(prefix);
            server.Start();
            try
            {
                Settings.Default.UEIPUploadURL = prefix;
                Guid first = Guid.NewGuid();
                // Eight days back puts the first entry more than a week before now, so an upload
                // is already due after it.
                DateTime start = DateTime.Now.AddDays(-8);
                writer.WriteEntry(start, first.ToString());
                // "Home" is not a Guid, and the single entry read back shows that this selection
                // leaves no task record.
                writer.WriteEntry(start.AddDays(1), "Home");
                Assert.True(writer.IsUploadRequired());
                Assert.Equal(first, Assert.Single(writer.ReadEntries()).Task_ID);

                string method = null;
                server.GetContextAsync().ContinueWith(request =>
                {
                    method = request.Result.Request.HttpMethod;
                    request.Result.Response.Close();
                });
                // The check of method right after this call expects WriteEntry to have posted the
                // file before it returns.
                writer.WriteEntry(DateTime.Now, Guid.NewGuid().ToString());
                Assert.Equal("POST", method);
                // After the upload the week starts over, so no upload is due.
                Assert.False(writer.IsUploadRequired());
            }
            finally
            {
                Settings.Default.UEIPUploadURL = uploadUrl;
                server.Close();
                writer.RemoveFile();
            }
        }
    }
}
