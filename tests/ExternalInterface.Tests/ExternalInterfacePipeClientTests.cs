using System.Threading;
using SyvoNor.NamedPipe;
using SyvoNor.Utils;
using Xunit;

namespace ExternalInterface.Tests
{
    public class ExternalInterfacePipeClientTests
    {
        [Fact]
        public void CheckRequestReachesTheAgentAndFailsWithoutIt()
        {
            // No agent serves the pipe yet.
            Assert.False(ExternalInterfacePipeClient.Instance.TrySendCheckRequest());

            var agent = new AgentDouble();
            agent.Start();
            Assert.True(ExternalInterfacePipeClient.Instance.TrySendCheckRequest());
            Assert.Equal(NamedPipeFrame.ClientMagicNumber, agent.Request.MagicNumber);
            Assert.Equal(37, agent.Request.Code);
            Assert.Equal(NSShellRegHelper.SHELL_EXT, StringUtils.UTF8BytesToString(agent.Request.Body));

            // An agent that answers with anything but success is a failure too.
            agent.Reply = AbstractNamedPipeServer.ErrorCode;
            Assert.False(ExternalInterfacePipeClient.Instance.TrySendCheckRequest());
        }

        /// <summary>
        /// Stands in for the agent service: records the request and answers with Reply.
        /// </summary>
        private sealed class AgentDouble : AbstractNamedPipeServer
        {
            public volatile byte Reply = AbstractNamedPipeClient.SuccessCode;
            public volatile NamedPipeFrame Request;

            public AgentDouble() : base(NSPostPipes.EXTERNAL_INTERFACE_UPDATER_PIPE)
            {
            }

            protected override NamedPipeFrame ProcessRequest(NamedPipeFrame request)
            {
                Request = request;
                return NamedPipeFrame.NewEmptyFrame(request.MagicNumber, Reply);
            }
        }
    }
}
