using Com.Jaldenex.Worksite.iManExt;
using Xunit;

namespace weldaVo.Work.SPM.Tests
{
    public class ParameterRuleTests
    {
        [Fact]
        public void AProfileValueThatIsNoStringIsReadAsEmptyAndTheOthersStillCome()
        {
            ContextItems context = new ContextItemsClass();
            context.Add("IManSPMCommand.Author", 1234);
            context.Add("IManSPMCommand.Owner", "JSMITH");

            InputParameters input = InputParameters.Get(context);

            Assert.Equal(string.Empty, input.profile.author);
            Assert.Equal("JSMITH", input.profile.owner);
            Assert.Null(input.security.user_trustees);
        }

        [Fact]
        public void DefaultSecurityInTheSecurityBlockWinsOverTheTopLevelOne()
        {
            var output = new OutputParameters("{\"default_security\":\"view\",\"security\":{\"default_security\":\"private\"}}");

            Assert.Equal("private", output.default_security);
        }

        [Fact]
        public void WithoutDefaultSecurityInTheSecurityBlockTheTopLevelOneStays()
        {
            var output = new OutputParameters("{\"default_security\":\"view\",\"security\":{\"user_trustees\":[]}}");

            Assert.Equal("view", output.default_security);
        }
    }
}
