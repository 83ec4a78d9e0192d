using Xunit;
[assembly: CollectionBehavior(DisableTestParallelization = true)]
public class ProbeTest { [Fact] public void T() { Assert.True(true); } }
