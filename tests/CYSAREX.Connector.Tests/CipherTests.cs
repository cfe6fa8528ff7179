using Xunit;

namespace CYSAREX.Connector.Tests
{
    public class CipherTests
    {
        [Fact]
        public void Placeholder() { Assert.True(true); }
    }
}
