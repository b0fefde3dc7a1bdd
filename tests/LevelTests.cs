/*
 * Builds a Level1 outside any running game and checks SetAllowedItems copies the first
 * LevelsManager entry's items.
 */
using Evacuation;
using Xunit;

public class LevelTests
{
    [Fact]
    public void Level1AllowsTheItemsOfItsLevelMenuEntry()
    {
        LevelsManager levels = new LevelsManager();
        levels.Load();
        Level1 level = new Level1();

        level.SetAllowedItems();

        Assert.Equal(levels.levelDatabase[0].itemsPresentList, level.allowedItems);
    }
}
