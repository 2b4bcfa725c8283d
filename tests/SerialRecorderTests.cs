using Xunit;

namespace BelvoRia.Tests
{
    public class SerialRecorderTests
    {
        [Fact]
        public void ConnectReadsTheRecordersStateAndIdentity()
        {
            using (RecorderStandIn rec = new RecorderStandIn("DSR0001:TH"))
            {
                App.Ensure();
                App.Run(() =>
                {
                    BaseTerm.dsrterm.settings.port = rec.Pty;
                    BaseTerm.dsrterm.settings.useNetView = false;
                    BaseTerm.dsrterm.settings.eCommMode = CommMode.SerialPort;
                });
                App.Click("menuItemConnect_Click");
                Assert.Equal(CCommState.在线, GUIPublic.objDSRState.通信状态);
                Assert.Equal(CWorkState.待机, GUIPublic.objDSRState.工作状态);
                Assert.Equal("DSR0001", GUIPublic.objCollector.序列号);
                Assert.Equal("TH", GUIPublic.objCollector.标识信息);
                App.Click("menuItemDisconnect_Click");
            }
        }
    }
}
