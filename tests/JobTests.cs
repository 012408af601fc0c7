using Xunit;
public class JobTests { [Fact] public void T() { Example.Start(); } }
