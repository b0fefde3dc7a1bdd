using Xunit;

/// <summary>One game at a time: the tests that run the game are not run in parallel.</summary>
[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}
